/*
 * A trigger condition that completes once a given mail event ID appears in the save data's active
 * mail event list. Its component listens on the game manager for entering and leaving the dorm. On
 * entry it subscribes to the dorm mail context's trigger event and checks at once; on leaving it
 * unsubscribes. A check that finds the ID completes the condition and removes its handlers, and
 * OnDestroy removes them as well.
 */
using System;
using ResumePlease.DormSystem;
using GardeRen.Core;
using GardeRen.Core.Singletons;
using GardeRen.UTrigger;

namespace ResumePlease.UTrigger.Conditions
{
    [UTriggerCondition("宿舍/完成邮件事件", UTriggerConditionAttribute.ConditionGroup.StandardCondition)]
    public class UTriggerConditionMaillEvent : UTriggerCondition
    {
        public string maillEventID;
        /// <summary>
        /// A single unit of progress: the condition is either met or not.
        /// </summary>
        public override int MaxProgressCount => 1;

        public override Type ComponentType()
        {
            return typeof(UTriggerConditionMaillEventComponent);
        }

        public override string Label()
        {
            return "完成" + maillEventID + "事件";
        }

    }
    
    public class UTriggerConditionMaillEventComponent : UTriggerConditionComponent
    {
        public UTriggerConditionMaillEvent Condition => base.Condition as UTriggerConditionMaillEvent;
        public override void Setup(UTriggerCondition condition)
        {
            SingletonEntity<GameManager>.Instance.Subscribe<Event_DormIn>(DormIn);
            SingletonEntity<GameManager>.Instance.Subscribe<Event_DormOut>(DormOut);
        }

        private void DormOut(Event_DormOut @out)
        {
            // Returns early when there is no mail context, which also lets OnDestroy call
            // DormOut(null) outside the dorm.
            if (SingletonEntity<DormMailContext>.HasInstance() == false)
            {
                return;
            }
            SingletonEntity<DormMailContext>.Instance?.UnSubscribe<Event_Dorm_MaillEventTrigger>(EventTrigger);
        }

        private void DormIn(Event_DormIn @in)
        {
            SingletonEntity<DormMailContext>.Instance.Subscribe<Event_Dorm_MaillEventTrigger>(EventTrigger);
            // Checks right away, so an event that was already active before entering the dorm
            // completes without waiting for a new trigger.
            Check();
        }

        private void EventTrigger(Event_Dorm_MaillEventTrigger trigger)
        {
            Check();
        }

        private void Check()
        {
            if (SingletonEntity<GameSaveManager>.Instance.
                GameData.mailActiveEventIds.Contains(Condition.maillEventID))
            {
                Complete();
            }
        }

        public override void Complete()
        {
            base.Complete();
            SingletonEntity<DormMailContext>.Instance.UnSubscribe<Event_Dorm_MaillEventTrigger>(EventTrigger);
            SingletonEntity<GameManager>.Instance.UnSubscribe<Event_DormIn>(DormIn);
            SingletonEntity<GameManager>.Instance.UnSubscribe<Event_DormOut>(DormOut);
        }


        public override void OnDestroy()
        {
            // A trigger replaced by another slot's save drops its handlers with it.
            DormOut(null);
            SingletonEntity<GameManager>.Instance.UnSubscribe<Event_DormIn>(DormIn);
            SingletonEntity<GameManager>.Instance.UnSubscribe<Event_DormOut>(DormOut);
            base.OnDestroy();
        }
        
    }
}
