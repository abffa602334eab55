/*
 * Base for dialogue graph nodes. The manager enters a node through OnEnter and finds the way on
 * through GetNextNodePort. Besides the fixed next and last ports, a node can hold one temporary
 * dynamic port in each direction. Once either dynamic port is added, the node prefers the dynamic
 * port while it is connected and falls back to the fixed port otherwise. The sub-graph node uses
 * these ports to splice a sub-dialogue into the flow at run time.
 */
using System;
using XNode;

namespace BrabeLio.DialogSystem
{
    public abstract class DialogSystemNode : Node
    {
        /// <summary>
        /// Not serialized, so the preference for dynamic ports isn't saved with the asset. This
        /// class only ever sets it to true.
        /// </summary>
        [NonSerialized] private bool _isDynamic = false;

        public override object GetValue(NodePort port)
        {
            return null;
        }

        public virtual void OnEnter()
        {
        }

        public void MoveNext()
        {
        }

        public virtual NodePort GetNextNodePort()
        {
            if (_isDynamic)
            {
                var dynamicPort = GetOutputPort(NextDynamicTmpStr);
                if (dynamicPort != null && dynamicPort.IsConnected)
                {
                    return dynamicPort;
                }
                else
                {
                    return GetOutputPort("next");
                }
            }
            else
            {
                return GetOutputPort("next");
            }
        }

        public NodePort GetLastNodePort()
        {
            if (_isDynamic)
            {
                var dynamicPort = GetInputPort(LastDynamicTmpStr);
                if (dynamicPort != null && dynamicPort.IsConnected)
                {
                    return dynamicPort;
                }
                else
                {
                    return GetInputPort("last");
                }
            }
            else
            {
                return GetInputPort("last");
            }
        }

        /// <summary>
        /// Reuses the port if it already exists but drops its old connections, so each splice
        /// starts fresh. Both adders set the one shared flag, so the flag affects both directions.
        /// </summary>
        public NodePort AddTempDynamicLast()
        {
            var port = GetInputPort(LastDynamicTmpStr);
            if (port == null)
            {
                port = AddDynamicInput(typeof(Empty), ConnectionType.Multiple, TypeConstraint.None,
                    LastDynamicTmpStr);
            }

            port.ClearConnections();
            _isDynamic = true;

            return port;
        }

        public NodePort AddTempDynamicNext()
        {
            var port = GetOutputPort(NextDynamicTmpStr);
            if (port == null)
            {
                port = AddDynamicOutput(typeof(Empty), ConnectionType.Multiple, TypeConstraint.None,
                    NextDynamicTmpStr);
            }
            port.ClearConnections();
            _isDynamic = true;

            return port;
        }

        private const string NextDynamicTmpStr = "nextDynamic";
        private const string LastDynamicTmpStr = "lastDynamic";

        [Serializable]
        public class Empty
        {
        }
    }
}
