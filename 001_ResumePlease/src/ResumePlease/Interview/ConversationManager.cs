using System;
using System.Collections.Generic;
using System.Linq;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document;
using ResumePlease.Interview.Level;
using GardeRen.Core;

namespace ResumePlease.Interview
{
    /// <summary>
    /// 面试中的对话：从对话池里选一段，按顺序一句一句发出（Event_PlayConversationLine），多段依次排队
    /// </summary>
    public class ConversationManager : Entity
    {
        /// <summary>
        /// Set in Awake. Destroy clears it only if it still points here, so destroying an older
        /// manager doesn't unset a newer one.
        /// </summary>
        public static ConversationManager Instance { get; private set; }

        public static bool HasInstance => Instance != null;

        private readonly Queue<(ConversationLine line, Action onDone)> _queue = new Queue<(ConversationLine, Action)>();
        private float _waitTime;

        /// <summary>
        /// 没有正在播放或排队的对话
        /// </summary>
        public bool conversationFinish => _queue.Count == 0 && _waitTime <= 0;

        public override void Awake(params object[] initData)
        {
            base.Awake(initData);
            Instance = this;
            AddComponent<UpdateComponent>();
        }

        public override void Destroy()
        {
            base.Destroy();
            if (Instance == this) Instance = null;
        }

        /// <summary>
        /// 从池里随机选一段对话播放；池为空时直接完成
        /// </summary>
        public void Play(List<ConversationLabelConfig> pool, Action onComplete = null)
        {
            // A null or empty pool yields no lines. Otherwise one conversation is picked at random
            // and its lines are sorted by index.
            var lines = pool == null || pool.Count == 0
                ? new List<ConversationLine>()
                : pool[UnityEngine.Random.Range(0, pool.Count)].so.config.lines.OrderBy(item => item.index).ToList();
            if (lines.Count == 0)
            {
                // With no lines, onComplete runs now if idle; otherwise a null entry is queued so
                // it runs after everything ahead of it.
                if (conversationFinish) onComplete?.Invoke();
                else _queue.Enqueue((null, onComplete));
                return;
            }
            for (int i = 0; i < lines.Count; i++)
            {
                // Only the last line carries onComplete. PlayNext invokes it right after
                // publishing that line, not after the line's time runs out.
                _queue.Enqueue((lines[i], i == lines.Count - 1 ? onComplete : null));
            }
            // If a line is still timing, Update continues the queue once it ends.
            if (_waitTime <= 0) PlayNext();
        }

        private void PlayNext()
        {
            while (_queue.Count > 0)
            {
                var (line, onDone) = _queue.Dequeue();
                // A null entry is a callback only: it runs and the loop goes on. A real line sets
                // the wait and stops the loop until Update counts it down.
                if (line != null)
                {
                    _waitTime = line.time;
                    Publish(new Event_PlayConversationLine { line = line });
                }
                onDone?.Invoke();
                if (line != null) return;
            }
            // The queue is drained and no line is playing.
            _waitTime = 0;
        }

        public override void Update()
        {
            base.Update();
            if (_waitTime <= 0) return;
            // Example: a line with time 2 at 60 fps waits about 120 frames before the next entry
            // is dequeued.
            _waitTime -= UnityEngine.Time.deltaTime;
            if (_waitTime <= 0) PlayNext();
        }

        /// <summary>
        /// Needs LevelManager.Instance and its current interviewee to be set, or any Play* call
        /// below throws.
        /// </summary>
        private static InterviewCharacterConversationsConfig CurrentConversations => LevelManager.Instance.currentInterviewCharacter.Config.conversationsConfig;

        public void PlayHello(Action onComplete = null)
        {
            Play(CurrentConversations.helloConversation, onComplete);
        }

        public void PlayAccept(bool withInspectPoint, Action onComplete = null)
        {
            var accepts = CurrentConversations.accepts;
            // Uses the default labels when no inspect labels exist, even if withInspectPoint is
            // true.
            Play(withInspectPoint && accepts.inspectLabels != null && accepts.inspectLabels.Count > 0 ? accepts.inspectLabels : accepts.defaultLabels, onComplete);
        }

        /// <summary>
        /// 拒绝：有激活的质询点时用该点的拒绝对话
        /// </summary>
        public void PlayReject(InspectPointType pointType, Action onComplete = null)
        {
            var rejects = CurrentConversations.rejects;
            // pointType None never matches a per-point entry, so it always gets the default
            // rejects.
            var byPoint = rejects.conversationConfigs?.Find(item => item.pointType == pointType && pointType != InspectPointType.None);
            Play(byPoint != null ? byPoint.conversationLabels : rejects.defaultLabels, onComplete);
        }

        public void PlayInpectPoint(InspectPointType pointType)
        {
            // With no matching entry, null is passed, which Play treats as an empty pool.
            Play(CurrentConversations.inspects?.Find(item => item.pointType == pointType)?.conversationLabels);
        }

        public void PlayInpectNotShowPoint(DocumentEnum document, Action onComplete)
        {
            Play(CurrentConversations.inspectnotshows?.Find(item => item.documentEnum == document)?.conversationLabels, onComplete);
        }

        public void PlayQA(List<ConversationLabelConfig> labels)
        {
            Play(labels);
        }
    }
}
