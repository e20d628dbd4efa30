using Common.Params;

namespace Common.SmartSetting.CommonData
{
    /// <summary>
    /// The smart-setting wizard's parameters: those of the next step and a copy of the last.
    /// </summary>
    public class SmartSettingConstValue
    {
        public static SmartSettingConstValue Instance { get; } = new SmartSettingConstValue();

        public AutoSetStepParam NextStepParamInstance { get; set; } = new AutoSetStepParam();

        public AutoSetStepParam LastStepParamInstance { get; set; }
    }
}
