/*
 * Routes the player's inspection picks (document fields, a requirement, or a QA item) to
 * registered trigger models. It keeps two slots, one active inspection point and one waiting
 * point, and both live on InspectManager's singleton. Init must run first: it creates every
 * registrar from the attribute registry and sorts their models into six lists by concrete type. A
 * match goes through TriggerInspectPoint, which records the discovery and fills or replaces the
 * waiting slot. ActivateTriggerPoint moves the waiting point into the active slot, and
 * DeActivateTriggerPoint moves it back. GetWarningLabelId searches the same lists against a
 * character's configured faults.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.ResumePlease;
using ResumePlease.Interview.Document.Bhv;
using ResumePlease.Interview.Document.Faults;
using ResumePlease.Interview.Document.Fields;
using ResumePlease.Interview.InspectPoints;
using ResumePlease.Interview.Level;
using ResumePlease.Interview.Level.QA;
using ResumePlease.Interview.Level.Requirements;
using ResumePlease.Interview.QA;
using Sirenix.Utilities;
using GardeRen;
using GardeRen.Core;
using GardeRen.Core.Singletons;

namespace ResumePlease.Interview.Inspect
{
    public class BasicInspectController : Component
    {
        /// <summary>
        /// 当前激活的质询点
        /// </summary>
        public BaseTriggerModel currentActiveTriggerModel
        {
            // Reads and writes go straight to InspectManager's singleton, so any other code using
            // that manager sees this same slot.
            get => InspectManager.Instance.currentActiveTriggerModel;
            set => InspectManager.Instance.currentActiveTriggerModel = value;
        }

        /// <summary>
        /// 等待激活的质询点
        /// </summary>
        public BaseTriggerModel waittingTriggerModel
        {
            get => InspectManager.Instance.waittingTriggerModel;
            set => InspectManager.Instance.waittingTriggerModel = value;
        }

        /// <summary>
        /// 两个字段校验交互点模型
        /// </summary>
        private List<TwoFieldTriggerModel> _triggerModel1;

        /// <summary>
        /// 一个字段和一个需求交互点模型
        /// </summary>
        private List<FieldAndRequirementTriggerModel> _triggerModel2;

        /// <summary>
        /// 只有需求没有文档的交互点模型
        /// </summary>
        private List<RequirementTriggerModel> _triggerModel3;

        /// <summary>
        /// 依赖于全局的交互点，主要是无需求无字段要质询的项目
        /// </summary>
        private List<GlobalFieldTriggerModel> _triggerModel4;

        /// <summary>
        /// 自定义的质询点，无需求无字段无全局，单质询
        /// </summary>
        private List<CustomFieldTriggerModel> _customTriggerModel;

        /// <summary>
        /// QA质询，区别于普通质询
        /// </summary>
        private List<QATriggerModel> _qaTriggerModel;

        /// <summary>
        /// Exposes the list that Init fills; it is null until Init has run.
        /// </summary>
        public List<QATriggerModel> QATriggerModel => _qaTriggerModel;

        /// <summary>
        /// 从游戏数据中取出本关卡已经激活过的质询点类型
        /// </summary>
        /// <value></value>
        public List<InspectPointType> activatedInspectPointTypes =>
            LevelManager.Instance.currentInterviewRecord.activatedPointTypes;

        /// <summary>
        /// 从游戏数据中取出本关已经发现过的质询点类型
        /// </summary>
        public List<InspectPointType> disoverdPointTypes => LevelManager.Instance.currentInterviewRecord.discoverdPointTypes;

        public override void Setup(params object[] initData)
        {
            base.Setup(initData);
        }

        /// <summary>
        /// 注册质询点模型
        /// </summary>
        public void Init()
        {
            Log.Debug("开始注册质询事件");
            // Each call creates fresh lists, so calling Init again replaces earlier registrations
            // instead of adding duplicates.
            _triggerModel1 = new List<TwoFieldTriggerModel>();
            _triggerModel2 = new List<FieldAndRequirementTriggerModel>();
            _triggerModel3 = new List<RequirementTriggerModel>();
            _triggerModel4 = new List<GlobalFieldTriggerModel>();
            _customTriggerModel = new List<CustomFieldTriggerModel>();
            _qaTriggerModel = new List<QATriggerModel>();
            foreach (var item in SingletonEntity<GameAttributeTypeRegistryManager>.Instance.inspectPoints)
            {
                // Each registry value is a Type that is created with its parameterless constructor
                // and cast to InspectPointRegistrar; a type that does not derive from it yields
                // null here.
                var obj = Activator.CreateInstance(item.Value) as InspectPointRegistrar;
                var triggerModels = obj.GenerateTriggerModel();
                foreach (var model in triggerModels)
                {
                    // Null models from a registrar are skipped and not counted as an unhandled
                    // type.
                    if (model == null) continue;
                    Log.Debug("注册质询事件 {0}", model.pointType);
                    // Type tests run in this order and the first match wins, so a model class that
                    // derives from two of these types lands only in the earlier list.
                    if (model is TwoFieldTriggerModel twoFieldTriggerModel)
                    {
                        _triggerModel1.Add(twoFieldTriggerModel);
                        continue;
                    }

                    if (model is FieldAndRequirementTriggerModel fieldTriggerModel)
                    {
                        _triggerModel2.Add(fieldTriggerModel);
                        continue;
                    }

                    if (model is RequirementTriggerModel requirementTriggerModel)
                    {
                        _triggerModel3.Add(requirementTriggerModel);
                        continue;
                    }

                    if (model is GlobalFieldTriggerModel globalFieldTriggerModel)
                    {
                        _triggerModel4.Add(globalFieldTriggerModel);
                        continue;
                    }

                    if (model is CustomFieldTriggerModel customFieldTriggerModel)
                    {
                        _customTriggerModel.Add(customFieldTriggerModel);
                        continue;
                    }

                    if (model is QATriggerModel qATriggerModel)
                    {
                        _qaTriggerModel.Add(qATriggerModel);
                        continue;
                    }

                    // Any other model type stops registration with an exception, so a new trigger
                    // model class needs its own list and branch here.
                    throw new Exception($"没被处理过的Trigger Type=> {model.Trigger}在{model.pointType}中");
                }
            }
        }

        /// <summary>
        /// 开始质询
        /// </summary>
        /// <param name="qAItemEnum">质询问题类型枚举</param>
        /// <param name="qaRequirement">对应质询项的需求</param>
        public void TakeInspect(InterviewQAItemEnum qAItemEnum, QARequirement qaRequirement)
        {
            // The enum's default value counts as no item selected.
            if (qaRequirement == null || qAItemEnum == default(InterviewQAItemEnum))
            {
                Log.Debug("需求或QA项为空无法进行质询");
                return;
            }

            // A mismatched item shows the warning tip and ends the inspection here.
            if (qaRequirement.QAItemEnum != qAItemEnum)
            {
                this.Publish(new UIEvent_InterviewShowThanksWarningTip(
                    UIEvent_InterviewShowThanksWarningTip.ThanksWarningType.FaultSelect));
                Log.Debug("无有效质询");
                return;
            }

            // Only a faulty requirement leads to a point, using the QA model registered for the
            // same enum; a correct answer shows the same warning tip as a mismatch.
            if (qaRequirement.IsFault())
            {
                var item = _qaTriggerModel.Find(item => item.qAItemEnum == qAItemEnum);
                TriggerInspectPoint(item);
            }
            else
            {
                this.Publish(new UIEvent_InterviewShowThanksWarningTip(
                    UIEvent_InterviewShowThanksWarningTip.ThanksWarningType.FaultSelect));
            }
        }

        /// <summary>
        /// 开始质询
        /// </summary>
        /// <param name="fields">字段数组</param>
        /// <param name="requirement">要质询的需求</param>
        public bool TakeInspect(IDocumentField[] fields, BaseRequirement requirement)
        {
            // Only an empty field array with no requirement is turned away here; the array itself
            // must be non-null.
            if (fields.Length == 0 && requirement == null)
            {
                Log.Debug("[质询]三个条件都是空");
                return false;
            }

            var takeNext = false;
            // Custom models are tried first, in registration order, and the first whose Check
            // passes is triggered; the general paths below then do not run.
            foreach (var item in _customTriggerModel)
            {
                takeNext = item.Check(fields, requirement);
                if (takeNext)
                {
                    TriggerInspectPoint(item);
                    break;
                }
            }

            if (!takeNext)
            {
                // Dispatch goes by field count. Two fields use the pairwise check; one field with
                // a requirement uses the field–requirement check; any other count with a
                // requirement uses the requirement-only check. One field without a requirement
                // ends in the warning.
                if (fields.Length == 2)
                    takeNext = TakdInspect(fields[0], fields[1]);
                else if (fields.Length == 1 && requirement != null)
                    takeNext = TakdInspect(fields[0], requirement);
                else if (requirement != null)
                    takeNext = TakdInspect(requirement);
                else
                {
                    Log.Warning("[质询]未知情况的质询,field1 is Null:{0},field2 is Null:{1},requirement is Null:{2}", fields.Length >= 1,
                        fields.Length >= 2, requirement == null);
                }
            }

            // Every path that found nothing ends with the same warning tip; the return value tells
            // the caller whether a point was triggered.
            if (!takeNext)
            {
                this.Publish(new UIEvent_InterviewShowThanksWarningTip(
                    UIEvent_InterviewShowThanksWarningTip.ThanksWarningType.FaultSelect));
                Log.Debug("无有效质询");
            }

            return takeNext;
        }

        /// <summary>
        /// 质询方式1，需要两个字段比对
        /// </summary>
        private bool TakdInspect(IDocumentField field1, IDocumentField field2)
        {
            // Nothing is inspected unless at least one of the two fields is faulty.
            if (!field1.IsFault && !field2.IsFault) return false;
            // Global models are checked before the type comparison, so a global match works even
            // when the two fields differ in type.
            foreach (var item in _triggerModel4)
            {
                if (item.IsFieldTrigger(field1) || item.IsFieldTrigger(field2))
                {
                    TriggerInspectPoint(item);
                    return true;
                }
            }
            var type1 = field1.GetType();
            var type2 = field2.GetType();

            if (type1 != type2)
            {
                Log.Debug("两个字段不是一类型");
                return false;
            }

            // Pairwise models match on runtime type alone; the first model registered for that
            // field type is used.
            foreach (var item in _triggerModel1)
            {
                if (item.fieldType != type1) continue;
                TriggerInspectPoint(item);
                return true;
            }

            Log.Error($"没有找到字段{field1.GetFieldEnum()}，字段{field2.GetFieldEnum()}的感谢理由");
            return false;
        }

        /// <summary>
        /// 质询方式2，字段都做了，一个字段和一个需求匹配，可用
        /// </summary>
        private bool TakdInspect(IDocumentField field1, BaseRequirement requirement)
        {
            // A requirement that the current character passes produces no inspection.
            if(requirement.GetCheckResult(LevelManager.Instance.currentInterviewCharacter))
                return false;
            Type type = field1.GetType();
            foreach (var item in _triggerModel4)
            {
                // Global models here must match both the field and the same requirement, compared
                // with ==.
                if (item.IsFieldTrigger(field1) && item.requirement == requirement)
                {
                    TriggerInspectPoint(item);
                    return true;
                }
            }

            // Field–requirement models need the exact runtime field type and the same requirement;
            // a field of a subclass type does not match.
            foreach (var item in _triggerModel2)
            {
                if (item.fieldType != type) continue;
                if (item.requirement != requirement) continue;
                TriggerInspectPoint(item);
                return true;
            }

            Log.Error($"没有找到字段{field1.GetFieldEnum()}，需求{requirement.type}的感谢理由");
            return false;
        }

        /// <summary>
        /// 质询方式3，先做的需求
        /// </summary>
        private bool TakdInspect(BaseRequirement requirement)
        {
            // As in the field–requirement path, a requirement the current character passes gives
            // no point.
            if (requirement.GetCheckResult(LevelManager.Instance.currentInterviewCharacter))
                return false;
           
            foreach (var item in _triggerModel3)
            {
                if (item.requirement != requirement) continue;
                TriggerInspectPoint(item);
                return true;
            }

            Log.Error($"没有找到需求{requirement.type}的感谢理由");
            return false;
        }

        /// <summary>
        /// 触发flag相关的事件，并且放到待激活区域
        /// </summary>
        /// <param name="item"></param>
        private void TriggerInspectPoint(BaseTriggerModel item)
        {
            Log.Debug("质询{0}触发", item.pointType);
            // Adds the point type to the interview record's discovered list once, before the slot
            // checks, so a discovery is recorded even when the trigger is skipped below.
            if (disoverdPointTypes.Find(item1 => item1 == item.pointType) == default)
            {
                disoverdPointTypes.Add(item.pointType);
            }

            // Triggering a point that already holds either slot changes nothing and publishes no
            // event.
            if ((currentActiveTriggerModel != null && currentActiveTriggerModel.pointType == item.pointType) ||
                (waittingTriggerModel != null && waittingTriggerModel.pointType == item.pointType))
            {
                Log.Debug("质询点{0}已经在等待激活或者激活中，跳过", item.pointType);
                return;
            }

            // There is only one waiting slot. With waiting A, triggering B leaves B waiting and
            // publishes ChangeWaitingInspectPoint(B); A gets no event of its own.
            if (waittingTriggerModel != null)
            {
                Log.Debug("旧的{0}被{1}挤下去了", waittingTriggerModel.pointType, item.pointType);
                waittingTriggerModel = item;
                this.Publish(new Event_ChangeWaitingInspectPoint(waittingTriggerModel.pointType));
                return;
            }

            // Only when the waiting slot is empty is a fresh trigger event published.
            this.Publish(new Event_TriggerInspectPoint(item.pointType));
            waittingTriggerModel = item;
        }

        /// <summary>
        /// 激活质询点
        /// </summary>
        /// <param name="pointType">要激活的质询点</param>
        public void ActivateTriggerPoint(InspectPointType pointType)
        {
            // The default type is ignored. Any other type must match the current waiting model, or
            // an exception is thrown.
            if (pointType == default) return;
            if (pointType != waittingTriggerModel.pointType)
                throw new Exception($"触发点{pointType}不是等待激活的点，当前等待激活点是{waittingTriggerModel.pointType}");
            
            //常规的开始激活质询点，把当前质询点也塞进队列
            if (currentActiveTriggerModel != null && currentActiveTriggerModel.pointType != default)
            {
                // When a point is already active, the two slots swap. For example, active A with
                // waiting B becomes active B with waiting A, and A receives a deactivate event.
                this.Publish(new Event_DeActivateInspectPoint(currentActiveTriggerModel.pointType));
                var nextActive = waittingTriggerModel;
                waittingTriggerModel = currentActiveTriggerModel;
                currentActiveTriggerModel = nextActive;
            }
            else
            {
                // With nothing active, the waiting model moves across and the waiting slot
                // empties.
                currentActiveTriggerModel = waittingTriggerModel;
                waittingTriggerModel = null;
            }

            //开始质询前，先判断当前质询点是否需要检查未显示的文档
            if (currentActiveTriggerModel.TryGetNeedCheckNotshowDocuement(out var notShowEvidence)
                && LevelManager.Instance.currentInterviewCharacter.GetDocument(notShowEvidence)
                    .notShow 
                && !LevelManager.Instance.currentInterviewCharacter.GetDocument(notShowEvidence).without
            )
            {
                //用于永久激活未显示关键信息的文档

                currentActiveTriggerModel = null;
                // This branch runs when the point needs a document that is still hidden and not
                // marked without. The active slot was just cleared, so the point is dropped
                // instead of activated. The document is revealed only when the conversation's
                // callback runs, and the destroy event ends the point. In the swap case the
                // previous active point stays in the waiting slot.
                ConversationManager.Instance.PlayInpectNotShowPoint(notShowEvidence, () =>
                {
                    LevelManager.Instance.currentInterviewCharacter.ShowNotShowDocument(notShowEvidence);
                });
                Publish(new Event_DestoryInspectPoint(pointType));
                return;
            }

            // The inspection conversation plays only the first time a type is activated in this
            // interview; later activations only publish the activate event.
            if (activatedInspectPointTypes.Find(itemt => itemt == currentActiveTriggerModel.pointType) == default)
            {
                activatedInspectPointTypes.Add(currentActiveTriggerModel.pointType);
                ConversationManager.Instance.PlayInpectPoint(currentActiveTriggerModel.pointType);
            }

            this.Publish(new Event_ActivateInspectPoint(currentActiveTriggerModel.pointType));
        }

        /// <summary>
        /// 忽略质询：目前是用于可以无条件激活的质询点反弹时直接激活，应为这类质询点会正常推入队列
        /// </summary>
        /// <param name="pointType"></param>
        public void DestoryInspectPoint(InspectPointType pointType)
        {
            // The active slot is checked before the waiting slot. A type held by neither slot
            // changes nothing and publishes nothing.
            if (currentActiveTriggerModel != null && currentActiveTriggerModel.pointType == pointType)
            {
                currentActiveTriggerModel = null;
                this.Publish(new Event_DestoryInspectPoint(pointType));
            }
            else if (waittingTriggerModel != null && waittingTriggerModel.pointType == pointType)
            {
                waittingTriggerModel = null;
                this.Publish(new Event_DestoryInspectPoint(pointType));
            }
        }

        /// <summary>
        /// 取消激活质询点
        /// </summary>
        /// <param name="pointType">要取消激活的质询点</param>
        public void DeActivateTriggerPoint(InspectPointType pointType)
        {
            // Requires an active point of exactly this type; anything else throws.
            if (pointType == default || pointType != currentActiveTriggerModel.pointType)
            {
                throw new System.Exception("???");
            }

            // Any waiting point is destroyed to free the slot. For example, active A with waiting
            // B becomes nothing active with waiting A, and B receives a destroy event.
            if (waittingTriggerModel != null)
            {
                this.Publish(new Event_DestoryInspectPoint(waittingTriggerModel.pointType));
                waittingTriggerModel = null;
            }

            waittingTriggerModel = currentActiveTriggerModel;
            currentActiveTriggerModel = null;
            this.Publish(new Event_DeActivateInspectPoint(pointType));
        }

        /// <summary>
        /// 获取和给角色配置的文档相关的质询错误项
        /// 未来如果要用于主线剧情，可能还是要在获得角色的，目前：对于无尽来说，角色数据直接用就行
        /// </summary>
        /// <param name="characterEntity"></param>
        /// <returns></returns>
        public InspectPointType GetWarningLabelId(CharacterEntity characterEntity)
        {
            // Searches in a fixed order: field–requirement, requirement-only, pairwise-field,
            // custom, then global. The first match wins, so for a character with several faults
            // this order decides which label is shown.
            var fault = characterEntity.faultModel;

            //需求错误检索
            foreach (var item in _triggerModel2)
            {
                foreach (var item1 in fault.requirementList)
                {
                    if (item.requirement == item1) return item.pointType;
                }
            }

            foreach (var item in _triggerModel3)
            {
                foreach (var item1 in fault.requirementList)
                {
                    if (item.requirement == item1) return item.pointType;
                }
            }

            //两个字段错误检索
            foreach (var item in _triggerModel1)
            {
                foreach (var item1 in fault.documentFaultList)
                {
                    if (item1 is FaultTemplateDocumentFaultComponent template)
                    {
                        foreach (var item2 in template.faultFields)
                        {
                            // A pairwise model matches when any faulty field in a template fault
                            // component has its field type.
                            if (item.fieldType == item2.GetType()) return item.pointType;
                        }
                    }
                }
            }

            //自定义错误检索
            foreach (var item in _customTriggerModel)
            {
                if (item.CheckCharacter(characterEntity)) return item.pointType;
            }

            //全局文档错误检索
            foreach (var item in _triggerModel4)
            {
                foreach (var item1 in fault.requirementList)
                {
                    if (item.requirement == item1) return item.pointType;
                }

                foreach (var item1 in fault.documentFaultList)
                {
                    if (item1 is FaultTemplateDocumentFaultComponent template)
                    {
                        // Global models compare only the first faulty field of each template
                        // component, and they skip components with an empty field list.
                        if (template.faultFields.Count == 0) continue;
                        if (item.fieldType != template.faultFields[0].GetType()) continue;

                        return item.pointType;
                    }
                }
            }

            // None means no registered model matched any configured fault.
            return InspectPointType.None;
        }
    }
}
