using System;
using System.Configuration;
using System.Reactive;
using System.Runtime.CompilerServices;
using ReactiveUI;
using ReactiveUI.SourceGenerators;
using Zenretia.Common;
using Zenretia.UI.Properties;
using Zenretia.Common.Converter;

namespace Zenretia.Configuration
{
    /// <summary>
    /// 길이 값과 그 단위를 입력하는 설정 항목을 나타냅니다.
    /// </summary>
    public partial class SettingLength : SettingItem
    {
        private UI.SettingUnit[] _settingUnitList;
        private double _minValue;
        private string _valueKey;
        private string _unitKey;

        [Reactive]
        private double? _value;

        [Reactive]
        private DisplayUnit _unit;

        [Reactive]
        private UI.SettingUnit _settingUnit;

        /// <summary>
        /// 값 단위 콤보 박스에 표시될 단위의 목록을 가져오거나 설정합니다.
        /// </summary>
        public UI.SettingUnit[] SettingUnitList
        {
            get => _settingUnitList;
            set => _settingUnitList = value;
        }

        /// <summary>
        /// 최소값을 가져오거나 설정합니다.
        /// </summary>
        public double MinValue
        {
            get => _minValue;
            set => _minValue = value;
        }

        private string ValueKey
        { 
            get => _valueKey; 
            set => _valueKey = value; 
        }

        private string UnitKey
        {
            get => _unitKey;
            set => _unitKey = value;
        }

        /// <summary>
        /// 설정 값 항목을 초기화합니다.
        /// </summary>
        /// <param name="valueKey">숫자 설정의 이름</param>
        /// <param name="unitKey">설정 단위의 이름</param>
        /// <param name="label">설정 레이블에 표시할 텍스트입니다.</param>
        /// <param name="minValue">설정 값의 최소값</param>
        /// <param name="settingUnitList">단위 목록</param>
        public SettingLength(string valueKey, string unitKey, string label, double minValue, UI.SettingUnit[] settingUnitList) : base(string.Empty, label, true)
        {
            ValueKey = valueKey;

            MinValue = minValue;
            UnitKey = unitKey;
            SettingUnitList = settingUnitList;

            this.WhenAnyValue(x => x.SettingUnit).Subscribe(OnUnitChanged);
        }

        /// <summary>
        /// 지정한 설정 개체로부터 설정 값을 읽어들입니다.
        /// </summary>
        /// <param name="settings">설정 값을 포함한 설정 객체</param>
        public override void Initialize(SettingsBase settings)
        {
            Value = (double)settings!.GetOrDefault(ValueKey)!;
            SettingUnit = (UI.SettingUnit)(int)settings!.GetOrDefault(UnitKey)!;
        }

        /// <summary>
        /// 지정한 설정 객체에 설정 값을 저장합니다.
        /// </summary>
        /// <param name="settings">설정 개체를 포함한 설정 객체</param>
        public override void Apply(SettingsBase settings)
        {
            if(Value != null)
            {
                settings!.SetPropertyValue(ValueKey, (double)Value);
                settings!.SetPropertyValue(UnitKey, (int)SettingUnit);
            }
        }

        private void OnUnitChanged(UI.SettingUnit unit)
        {
            Unit = Common.Converter.Converter.GetDisplayUnitFrom(unit);
        }
    }
}
