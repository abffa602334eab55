/*
 * Dialogue graph asset that holds the nodes and a character list. The manager asks it for its
 * start and end nodes.
 */
using System.Collections.Generic;
using UnityEngine;
using XNode;

namespace BrabeLio.DialogSystem
{
    [CreateAssetMenu(fileName = "Dialog", menuName = "GardeRen/Dialog")]
    public class DialogSystemNodeGraph : NodeGraph
    {
        public List<XDDialogSystemCharacterConfig> characters = new();
        public static bool showDebug;

        /// <summary>
        /// Gives the new character an index one above the largest in use. An empty list gives 0,
        /// and indices 0 and 4 give 5.
        /// </summary>
        XDDialogSystemCharacterConfig CustomAddFunction()
        {
            var max = -1;
            foreach (var character in characters)
            {
                if (character.index > max)
                {
                    max = character.index;
                }
            }

            return new XDDialogSystemCharacterConfig { index = max + 1 };
        }

        /// <summary>
        /// Scans all nodes. With duplicates, the last start or end node in list order is returned,
        /// and a missing one stays null.
        /// </summary>
        public void GetStartEndNode(out DialogSystemStartNode startNode, out DialogSystemEndNode endNode)
        {
            startNode = null;
            endNode = null;
            foreach (var node in nodes)
            {
                if (node is DialogSystemStartNode s)
                {
                    startNode = s;
                }
                else if (node is DialogSystemEndNode e)
                {
                    endNode = e;
                }
            }
        }
    }
}
