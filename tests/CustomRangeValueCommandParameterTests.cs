/*
 * Exercises CustomRangeValueCommandParameter through its public Range, Value, Reset and
 * PropertyChanged, and through its protected Initialize, reached by a nested subclass. The tests
 * expect a change of Range to raise exactly one notification, and Initialize to copy the source's
 * value but to take the source's range only when the source itself carries one. Reset is expected
 * to leave Range null.
 */
using System.Collections.Generic;
using NationalInstruments.Controls;
using NationalInstruments.Core;
using Xunit;

namespace NationalInstruments.FuseControls.Tests
{
    public class CustomRangeValueCommandParameterTests
    {
        // Initialize is protected; a control calls it when its command changes.
        private sealed class Parameter : CustomRangeValueCommandParameter
        {
            /// <summary>
            /// Only widens access; the protected method is called unchanged.
            /// </summary>
            public void InitializeFrom(ICommandParameter source) => Initialize(source);
        }

        [Fact]
        public void Range_NotifiesOnlyOnAChange()
        {
            var parameter = new CustomRangeValueCommandParameter();
            var changes = new List<string>();
            parameter.PropertyChanged += (sender, e) => changes.Add(e.PropertyName);

            parameter.Range = Range.Create(1, 2);
            // This range equals the one just set, so no second notification is expected and the
            // list must hold a single "Range".
            parameter.Range = Range.Create(1, 2);

            Assert.Equal(new[] { "Range" }, changes);
        }

        [Fact]
        public void Initialize_TakesTheRangeOfASourceThatCarriesOne()
        {
            var parameter = new Parameter { Range = Range.Create(0, 1) };
            var source = new CustomRangeValueCommandParameter { Value = 5, Range = Range.Create(0, 10) };

            parameter.InitializeFrom(source);

            Assert.Equal(Range.Create(0, 10), parameter.Range);
            Assert.Equal(5, parameter.Value);
        }

        [Fact]
        public void Initialize_KeepsItsRangeForASourceWithoutOne()
        {
            var parameter = new Parameter { Range = Range.Create(0, 1) };

            // A plain ValueCommandParameter has a value but no range, so the 0 to 1 range must
            // survive while the value 5 is still copied.
            parameter.InitializeFrom(new ValueCommandParameter { Value = 5 });

            Assert.Equal(Range.Create(0, 1), parameter.Range);
            Assert.Equal(5, parameter.Value);
        }

        [Fact]
        public void Reset_ClearsTheRange()
        {
            var parameter = new CustomRangeValueCommandParameter { Range = Range.Create(0, 1) };

            parameter.Reset();

            Assert.Null(parameter.Range);
        }
    }
}
