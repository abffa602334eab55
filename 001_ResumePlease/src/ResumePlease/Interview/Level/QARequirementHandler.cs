/*
 * Builds the level's QA requirement list from config and looks entries up by item enum. Handle
 * adds regular items with the flag false, and HandleOnlyInspect adds bare items with the flag
 * true; both append to the same list.
 */
using System.Collections.Generic;
using System.Linq;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Level.QA;
using ResumePlease.Interview.QA;
using GardeRen;
using GardeRen.Core;

namespace ResumePlease.Interview.Level
{
    public class QARequirementHandler : Entity
    {
        public List<QARequirement> requirements = new List<QARequirement>();

        public void Handle(List<LevelQAItemConfig> qAItemEnums)
        {
            foreach (LevelQAItemConfig item in qAItemEnums)
            {
                Log.Debug($"添加QA需求: {item.qAItemEnum}");
                QARequirement qARequirement = new QARequirement(item, false);
                requirements.Add(qARequirement);
            }
        }
        
        /// <summary>
        /// Wraps each enum in a new LevelQAItemConfig with only qAItemEnum set, so every other
        /// config field keeps its default.
        /// </summary>
        public void HandleOnlyInspect(List<InterviewQAItemEnum> qaItemsOnlyTakeInspect)
        {
            foreach (InterviewQAItemEnum item in qaItemsOnlyTakeInspect)
            {
                Log.Debug($"添加只质询用QA需求: {item}");
                QARequirement qARequirement = new QARequirement(new LevelQAItemConfig{qAItemEnum = item}, true);
                requirements.Add(qARequirement);
            }
        }
        
        public QARequirement GetQARequirement(InterviewQAItemEnum qaItemEnum)
        {
            // Returns the first match or null; regular items, which are added earlier, win over
            // inspect-only duplicates.
            return requirements.FirstOrDefault(req => req.QAItemEnum == qaItemEnum);
        }
        
        public List<QARequirement> GetAllQARequirements()
        {
            // Returns the live list, so any change a caller makes affects this handler.
            return requirements;
        }
    }
}
