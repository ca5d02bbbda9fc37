/*
 * A discount rate's breaks as its cost-discount rows hold them (first unit and rate per unit), carried to and
 * from the server as "first unit:rate" pairs split by ';'.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace ElteLix.Administrator.ContextViews.DiscountRates
{
    public partial class DiscountRate
    {
        [Browsable(false)]
        public string RateBreaks
        {
            get { return string.Join(";", RateBreakThresholds.Select(b => b.RateBreak + ":" + Convert.ToString(b.DiscountPerUnit, CultureInfo.InvariantCulture))); }
            set
            {
                _rates = new DiscountRateBreakCollection();
                foreach (string rateBreak in (value ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                    _rates.Add(new DiscountRateBreak(rateBreak.Split(':')) { DiscountRate = this });
            }
        }
    }
}
