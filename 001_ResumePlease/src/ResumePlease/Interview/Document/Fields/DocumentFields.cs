using System;
using ResumePlease.Interview.Character;
using ResumePlease.Interview.Configs;
using ResumePlease.UI.Interview.Components;
using GardeRen.Core.Singletons;

namespace ResumePlease.Interview.Document.Fields
{
    /// <summary>
    /// 字段：正确的值，以及出错时显示的错误值
    /// </summary>
    public abstract class DocumentField<T> : IDocumentField
    {
        protected T rightValue;
        protected T faultValue;
        private bool _isFault;

        public bool IsFault => _isFault;

        /// <summary>
        /// Once a fault value is set, Value and Text show it, while RightValue still gives the true
        /// value.
        /// </summary>
        public T Value => _isFault ? faultValue : rightValue;

        public T RightValue => rightValue;

        public abstract DocumentFieldEnum GetFieldEnum();

        public virtual string Text => Value?.ToString() ?? "";

        public void SetRightValue(T value)
        {
            rightValue = value;
        }

        /// <summary>
        /// Marks the field faulty whatever the value; nothing compares it with rightValue.
        /// </summary>
        public void SetFaultValue(T value)
        {
            faultValue = value;
            _isFault = true;
        }

        /// <summary>
        /// 换成一个和正确值不同的错误值
        /// </summary>
        public void MakeFault()
        {
            SetFaultValue(CreateFaultValue());
        }

        /// <summary>
        /// 没有别的值可换的字段保持正确值
        /// </summary>
        protected virtual T CreateFaultValue()
        {
            // Fields that don't override this (Department, Company, CurrentDate, HeadImg) still
            // become IsFault, with an unchanged value.
            return rightValue;
        }

        protected static string FormatDate(DateTime date)
        {
            return SingletonEntity<GameSettingManager>.Instance.currentDateFormat.FormatDate(date);
        }
    }

    public class NameField : DocumentField<string>
    {
        public override DocumentFieldEnum GetFieldEnum() => DocumentFieldEnum.Name;

        protected override string CreateFaultValue()
        {
            var name = rightValue;
            // A code name differs in its last digit: A12 -> A13.
            var last = name[name.Length - 1];
            // 9 wraps to 0 (A19 -> A10). A last character that isn't a digit becomes X (Bob ->
            // BoX). An empty name throws.
            return name.Substring(0, name.Length - 1) + (char.IsDigit(last) ? (char)('0' + (last - '0' + 1) % 10) : 'X');
        }
    }

    public class BirthDateField : DocumentField<DateTime>
    {
        public override DocumentFieldEnum GetFieldEnum() => DocumentFieldEnum.BirthDate;

        public override string Text => FormatDate(Value);

        protected override DateTime CreateFaultValue()
        {
            // Adds 1 to 3 years and 1 to 27 days, since the int Range excludes its max, so the
            // result is always later than the true date.
            return rightValue.AddYears(UnityEngine.Random.Range(1, 4)).AddDays(UnityEngine.Random.Range(1, 28));
        }
    }

    public class SchoolField : DocumentField<SchoolConfig>
    {
        public override DocumentFieldEnum GetFieldEnum() => DocumentFieldEnum.School;

        public override string Text => Value?.name?.Value ?? "";

        protected override SchoolConfig CreateFaultValue()
        {
            // Compared by reference. With only one school configured there is no other to pick,
            // and the right one is returned.
            var others = SingletonEntity<GameConfigManager>.Instance.GetConfigList<SchoolConfig>().FindAll(item => item != rightValue);
            return others.Count > 0 ? others[UnityEngine.Random.Range(0, others.Count)] : rightValue;
        }
    }

    public class DepartmentField : DocumentField<DepartmentConfig>
    {
        public override DocumentFieldEnum GetFieldEnum() => DocumentFieldEnum.Department;

        public override string Text => Value?.name?.Value ?? "";
    }

    public class GradTimeField : DocumentField<DateTime>
    {
        public override DocumentFieldEnum GetFieldEnum() => DocumentFieldEnum.GradTime;

        public override string Text => FormatDate(Value);

        protected override DateTime CreateFaultValue()
        {
            // One or two years earlier than the true date.
            return rightValue.AddYears(-UnityEngine.Random.Range(1, 3));
        }
    }

    public class IDExpiryDateField : DocumentField<DateTime>
    {
        public override DocumentFieldEnum GetFieldEnum() => DocumentFieldEnum.IDExpiryDate;

        public override string Text => FormatDate(Value);

        protected override DateTime CreateFaultValue()
        {
            // Five to ten years earlier than the true date.
            return rightValue.AddYears(-UnityEngine.Random.Range(5, 11));
        }
    }

    public class CompanyField : DocumentField<CompanyConfig>
    {
        public override DocumentFieldEnum GetFieldEnum() => DocumentFieldEnum.Company;

        public override string Text => Value?.name?.Value ?? "";
    }

    public class InternTimeField : DocumentField<int>
    {
        public override DocumentFieldEnum GetFieldEnum() => DocumentFieldEnum.InternTime;

        protected override int CreateFaultValue()
        {
            // Adds 1 to 5.
            return rightValue + UnityEngine.Random.Range(1, 6);
        }
    }

    public class MentalBIField : DocumentField<int>
    {
        public override DocumentFieldEnum GetFieldEnum() => DocumentFieldEnum.MentalBI;

        protected override int CreateFaultValue()
        {
            // Adds 100 to 299.
            return rightValue + UnityEngine.Random.Range(100, 300);
        }
    }

    /// <summary>
    /// 桌面上今天的日期
    /// </summary>
    public class CurrentDateDocumentField : DocumentField<DateTime>
    {
        public override DocumentFieldEnum GetFieldEnum() => DocumentFieldEnum.CurrentDate;

        public override string Text => FormatDate(Value);
    }

    /// <summary>
    /// 面试者的头像，绑定到界面上的头像组件
    /// </summary>
    public class CharacterHeadImgField : DocumentField<HeadImg>
    {
        public bool playAnimation;
        public bool subscribeTrash;

        public CharacterHeadImgUIComponent Bhv { get; private set; }

        public override DocumentFieldEnum GetFieldEnum() => DocumentFieldEnum.HeadImg;

        /// <summary>
        /// A picture has no text to show on the document.
        /// </summary>
        public override string Text => "";

        /// <summary>
        /// 绑定头像组件并显示当前的头像（组件还没有时什么也不做）
        /// </summary>
        public void BindBhv(CharacterHeadImgUIComponent bhv)
        {
            Bhv = bhv;
            // Nothing is shown without a component or a head. Changing the value later doesn't
            // refresh the component; BindBhv has to run again.
            if (Bhv != null && Value != null)
            {
                Bhv.SetHeadImg(Value, playAnimation, subscribeTrash);
            }
        }
    }
}
