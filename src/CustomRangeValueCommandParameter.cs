/*
 * Keeps an optional range alongside the base value-parameter state. Initialize copies the range
 * from a source parameter that also carries one. Reset clears it.
 */
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Core;

namespace NationalInstruments.FuseControls
{
	public class CustomRangeValueCommandParameter : ValueCommandParameter, ICustomRangeValueCommandParameter, IValueCommandParameter, ICommandParameter, IServiceAggregator, IQueryService
	{
		private IRange _range;

		public IRange Range
		{
			get
			{
				return _range;
			}
			set
			{
				// Change notification fires only when object.Equals reports a difference, so
				// assigning the same or an equal range raises nothing.
				if (!object.Equals(_range, value))
				{
					_range = value;
					OnPropertyChanged("Range");
				}
			}
		}

		protected override void Initialize(ICommandParameter commandParameter)
		{
			base.Initialize(commandParameter);
			ICustomRangeValueCommandParameter customRangeValueCommandParameter = commandParameter as ICustomRangeValueCommandParameter;
			// A source without a range leaves the current Range as it is instead of clearing it.
			if (customRangeValueCommandParameter != null)
			{
				Range = customRangeValueCommandParameter.Range;
			}
		}

		public override void Reset()
		{
			base.Reset();
			Range = null;
		}
	}
}
