using ChipCommon.Interfaces;
using Nova.DMLayer.Object.ChipCommonData;
using System.Windows.Controls;
using System.Windows.Data;

namespace ChipCommon.UserControlLib
{
    /// <summary>
    /// A chip's register control: its DataContext is the chip, and three TextBoxes show the chip's
    /// current gain (Red, Green, Blue) for editing.
    /// </summary>
    public class ChipRegisterControl : UserControl, IChipUserControl
    {
        private readonly StackPanel gainPanel = new StackPanel();

        public ChipRegisterControl(IChipCommon chip)
        {
            DataContext = chip;
            Content = gainPanel;
            foreach (string color in new[] { "Red", "Green", "Blue" })
            {
                TextBox gainBox = new TextBox();
                gainBox.SetBinding(TextBox.TextProperty, new Binding("Gain." + color) { Source = this });
                gainPanel.Children.Add(gainBox);
            }
            RefreshData();
        }

        /// <summary>
        /// The gain being edited, a copy of the chip's.
        /// </summary>
        public GainInfo Gain { get; private set; }

        public void RefreshData()
        {
            GainInfo gain = (DataContext as IChipCurrentGain)?.GetGainInfo() ?? new GainInfo();
            Gain = new GainInfo() { Red = gain.Red, Green = gain.Green, Blue = gain.Blue };
            foreach (TextBox gainBox in gainPanel.Children)
            {
                gainBox.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
            }
        }

        public void DataSync()
        {
            (DataContext as IChipCurrentGain)?.SetGainInfo(Gain);
        }
    }
}
