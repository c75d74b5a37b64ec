using System.Collections.Generic;
using NationalInstruments.Controls;
using Xunit;

namespace NationalInstruments.FuseControls.Tests
{
    // Initialize and Reset are not tested here: both run the base BaseCommandParameter methods,
    // which reach its ImageSource (a WPF type) and fail to load without WPF.
    public class CustomRangeValueCommandParameterTests
    {
        [Fact]
        public void Range_NotifiesOnlyOnAChange()
        {
            var parameter = new CustomRangeValueCommandParameter();
            var changes = new List<string>();
            parameter.PropertyChanged += (sender, e) => changes.Add(e.PropertyName);

            parameter.Range = Range.Create(1, 2);
            parameter.Range = Range.Create(1, 2);

            Assert.Equal(new[] { "Range" }, changes);
        }
    }
}
