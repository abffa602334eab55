/*
 * Runs one dialogue graph at a time as a singleton. StartDialog finds the start node, and Next
 * follows each node's next port, entering each node, recording history and raising callbacks for
 * the UI to draw. Condition nodes and auto-advancing action nodes are passed through at once by
 * recursion. Any other node stops the walk until NextNode or SelectOption is called, or a node
 * calls back in. Nodes push text and choices through PlayLabel and PlaySelector, which only
 * forward to the callbacks, and a GameTimer ticked in Update advances labels marked autoNext.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GardeRen.Core;
using GardeRen.Core.Singletons;
using GardeRen.Utils;
using BrabeLio.Localization;

namespace BrabeLio.DialogSystem
{
    public class DialogSystemManager : SingletonEntity<DialogSystemManager>
    {
        public Action<DialogSystemNodeGraph> startDialogCallback;
        public Action<Sprite> changeCharacterHeadImageCallback;
        public Action<DialogSystemNode> enterNodeCallback;
        public Action<int, FormattableLocalizationLabel, object[]> playLabelCallback;
        public Action<List<DialogSystemSelectorOption>> playSelectorCallback;
        public Action dialogCompleteCallback;

        public bool InDialoging => _inDialoging;
        private bool _inDialoging;
        private DialogSystemNodeGraph _currentNodeGraph;
        public DialogSystemNodeGraph graph => _currentNodeGraph;
        private DialogSystemStartNode _startNode;
        private DialogSystemNode _currentNode;
        public DialogSystemNode currentNode => _currentNode;
        private bool _playingLabel;
        private GameTimer _timer;
        private DialogTextConfig _playingLabelConfig;

        private List<TmpVar> _tmpVars = new List<TmpVar>();
        /// <summary>
        /// Holds the nodes that were left, in the order they were left. StartDialog clears it, and
        /// the start node is added on the first Next.
        /// </summary>
        public List<DialogSystemNode> nodeHistory = new();

        /// <summary>
        /// Returns a copy, so callers can't change the stored list, but the TmpVar objects inside
        /// are shared with the manager.
        /// </summary>
        public List<TmpVar> TmpVars => new List<TmpVar>(_tmpVars);


        public override void Awake(params object[] initData)
        {
            base.Awake(initData);
            AddComponent<UpdateComponent>();
        }

        public void ClearVars()
        {
            _tmpVars.Clear();
        }

        public void StartDialog(DialogSystemNodeGraph nodeGraph, bool clearTmpVar = true)
        {
            // Only one dialogue may run at a time, so a second start throws instead of replacing
            // the running one.
            if (_inDialoging)
            {
                throw new Exception($"有{nodeGraph.name}对话进行中");
            }
            _currentNodeGraph = nodeGraph;
            // With several start nodes, the last one in the node list is used. If there is none,
            // the call throws before _inDialoging is set, so a later start can try again.
            _currentNodeGraph.GetStartEndNode(out _startNode, out _);
            if (_startNode == null)
            {
                throw new Exception($"没有开始节点");
            }

            _inDialoging = true;
            // Passing false keeps the variables set by an earlier dialogue, so a follow-up graph
            // can read them.
            if (clearTmpVar)
            {
                _tmpVars.Clear();
            }

            _playingLabel = false;
            _currentNode = _startNode;
            nodeHistory.Clear();
            // The start node is entered and announced before Next, so listeners see it first. Next
            // then moves straight to the node the start node connects to.
            _startNode.OnEnter();
            startDialogCallback?.Invoke(nodeGraph);
            enterNodeCallback?.Invoke(_startNode);
            Next();
        }

        public void ForceEndDialog(bool callBack = false)
        {
            if (!_inDialoging)
            {
                return;
            }

            _inDialoging = false;
            // A running auto-advance timer is stopped, or it would move the ended dialogue on.
            _timer?.Finsh(false);
            // Completion listeners run only when asked, so a forced end can happen without them.
            if (callBack)
            {
                dialogCompleteCallback?.Invoke();
            }
        }

        /// <summary>
        /// Unlike ForceEndDialog, this always raises the completion callback, and it logs an error
        /// and returns if no dialogue is running.
        /// </summary>
        public void CompleteDialog()
        {
            if (!_inDialoging)
            {
                Debug.LogError("没有对话进行中");
                return;
            }

            _inDialoging = false;
            _timer?.Finsh(false);
            dialogCompleteCallback?.Invoke();
        }

        public void SelectOptionByListIndex(int index)
        {
            // Valid only while the current node is a selector; otherwise the cast gives null and
            // the call throws NullReferenceException.
            var option = (_currentNode as DialogSystemBaseSelectorNode)!.GetOptionByListIndex(index);
            SelectOption(option);
        }

        public void SelectOption(int index)
        {
            var option = (_currentNode as DialogSystemBaseSelectorNode)!.GetOption(index);
            SelectOption(option);
        }

        /// <summary>
        /// The node records the choice first. With skipShowLabel the walk continues at once;
        /// otherwise the option text is played as character 0, and the walk waits for the next
        /// advance.
        /// </summary>
        private void SelectOption(DialogSystemSelectorOption option)
        {
            (_currentNode as DialogSystemBaseSelectorNode)!.SelectOption(option.index);


            if (option.skipShowLabel)
            {
                Next();
            }
            else
            {
                PlayLabel(0, option.label, new object[0]);
            }
        }

        public void NextNode()
        {
            Next();
        }

        internal void Next()
        {
            // The port may be a temporary dynamic port that a sub-graph node has spliced in.
            Next(_currentNode.GetNextNodePort());
            return;
        }

        private void Next(XNode.NodePort nodePort)
        {
            // Reaching a port that is not connected ends the walk with an exception.
            if (!nodePort.IsConnected)
            {
                throw new Exception($"没有连接next");
            }

            var node = nodePort.Connection.node as DialogSystemNode;
            // _currentNode is set before OnEnter, so a node that calls back into the manager
            // during entry sees itself as the current node.
            if (_currentNode != null)
            {
                nodeHistory.Add(_currentNode);
            }
            _currentNode = node;
            node.OnEnter();
            enterNodeCallback?.Invoke(node);

            // A condition node picks a pass port, and the walk recurses through that port at once.
            // An action node runs its action and recurses only when AutoNext is set. Any other
            // node ends the call here.
            if (nodePort.Connection.node is DialogSystemConditionNode conditionNode)
            {
                conditionNode.OnEnter();
                var port = conditionNode.GetPassPort();
                Next(port);
            }
            else if (nodePort.Connection.node is DialogSystemActionNode actionNode)
            {
                actionNode.DoAction();
                if (actionNode.AutoNext)
                {
                    Next();
                }
            }
        }

        public DialogTextConfig PlayingLabelConfig => _playingLabelConfig;

        internal void PlayLabel(DialogTextConfig config)
        {
            // The timer from the previous label is stopped, so it can't advance past the new
            // label.
            if (_timer != null && _timer.IsRunning)
            {
                _timer.Finsh(false);
            }

            _playingLabelConfig = config;
            if (config.changeCharacterHeadImage)
            {
                changeCharacterHeadImageCallback?.Invoke(config.headImage);
            }

            PlayLabel(config.characterIndex, config.label, config.objParams);
            // A new timer replaces the old one only when autoNext is set. Otherwise the old,
            // already stopped timer stays in place.
            if (config.autoNext)
            {
                _timer = new GameTimer(config.nextTime, false);
            }
        }

        void PlayLabel(int index, FormattableLocalizationLabel label, object[] objParams)
        {
            playLabelCallback?.Invoke(index, label, objParams);
        }

        internal void PlaySelector(List<DialogSystemSelectorOption> options)
        {
            playSelectorCallback?.Invoke(options);
        }


        public override void Update()
        {
            base.Update();
            if (_timer != null && _timer.IsRunning)
            {
                // Feeds frame time to the timer, which calls LabelFinish when it runs out.
                _timer.UpdateAsFinish(Time.deltaTime, LabelFinish);
            }
        }

        private void LabelFinish()
        {
            if (_playingLabelConfig.autoNext)
            {
                Next();
            }
        }

        /// <summary>
        /// Updates entries by key: an existing key is overwritten and a new key is appended. If
        /// values holds the same key twice, the later value wins.
        /// </summary>
        internal void SetTempVars(List<DialogSystemSetBoolValueActionNode.BoolValue> values)
        {
            foreach (var value in values)
            {
                var tmpVar = _tmpVars.Find(t => t.key == value.key);
                if (tmpVar == null)
                {
                    tmpVar = new TmpVar { key = value.key, value = value.value };
                    _tmpVars.Add(tmpVar);
                }
                else
                {
                    tmpVar.value = value.value;
                }
            }
        }

        /// <summary>
        /// Returns false for a missing key or a null value. A stored value of another type makes
        /// the cast throw InvalidCastException.
        /// </summary>
        public bool TryGetTempVar<T>(string key, out T value)
        {
            var tmpVar = _tmpVars.Find(t => t.key == key);
            if (tmpVar != null && tmpVar.value != null)
            {
                value = (T)tmpVar.value;
                return true;
            }

            value = default;
            return false;
        }

        /// <summary>
        /// A reference type, so SetTempVars can change the value in place after Find.
        /// </summary>
        public class TmpVar
        {
            public string key;
            public object value;
        }
    }
}
