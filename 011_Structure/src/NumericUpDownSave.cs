/*
 * Wraps a numeric up-down control so that an out-of-range assignment to Value is resolved by
 * UpDownType: it is clamped to the nearest bound, wrapped around the range, or replaced by
 * DefaultValue. DefaultValue is clamped when set and pulled back inside whenever Maximum or
 * Minimum moves past it, so the fallback stays in range.
 */
using System;
using System.Windows.Forms;

namespace Structure
{
    public class NumericUpDownSave : NumericUpDown
    {
        /// <summary>
        /// Because this hides the base Value, the rules below apply only when the control is
        /// referenced as NumericUpDownSave.
        /// </summary>
        public new decimal Value
        {
            get { return base.Value; }
            set
            {
                if (UpDownType == UpDownType.BestFit)
                {
                    if (value <= base.Maximum && value >= base.Minimum)
                    { base.Value = value; }
                    else if (value > base.Maximum)
                    { base.Value = base.Maximum; }
                    else
                    { base.Value = base.Minimum; }
                }
                else if (UpDownType == UpDownType.Rotation)
                {
                    if (value <= base.Maximum && value >= base.Minimum)
                    { base.Value = value; }
                    else
                    {
                        decimal diff = base.Maximum - base.Minimum;
                        if (value < base.Minimum)
                        {
                            decimal rest = base.Minimum - value;
                            // Shifts up by whole range widths until inside; with Minimum 0 and
                            // Maximum 10, -4 gives rest 4, one step, and result 6.
                            base.Value = value + Math.Ceiling(rest / diff) * diff;
                        }
                        if (value > base.Maximum)
                        {
                            decimal rest = value - base.Maximum;
                            // With the same range, 23 gives rest 13 and Math.Ceiling(1.3) = 2
                            // steps, so the result is 3.
                            base.Value = value - Math.Ceiling(rest / diff) * diff;
                        }
                    }
                }
                else if (UpDownType == UpDownType.UseDefaultValue)
                {
                    // The fallback is DefaultValue, which the setters below keep within the
                    // current bounds.
                    if (value <= base.Maximum && value >= base.Minimum)
                    { base.Value = value; }
                    else
                    { base.Value = m_DefaultValue; }
                }
            }
        }

        private UpDownType m_UpDownType;
        public UpDownType UpDownType
        {
            get { return m_UpDownType; }
            set { m_UpDownType = value; }
        }

        private decimal m_DefaultValue;
        public decimal DefaultValue
        {
            get { return m_DefaultValue; }
            set
            {
                // Clamps to the bounds in force now; a later bound change re-clamps it.
                if (value <= base.Maximum && value >= base.Minimum)
                { m_DefaultValue = value; }
                else if (value > base.Maximum)
                { m_DefaultValue = base.Maximum; }
                else
                { m_DefaultValue = base.Minimum; }
            }
        }

        public new decimal Maximum
        {
            get { return base.Maximum; }
            set
            {
                // The base bound is set first so the check compares against the new Maximum.
                base.Maximum = value;
                if (m_DefaultValue > base.Maximum)
                { m_DefaultValue = base.Maximum; }
            }
        }
        public new decimal Minimum
        {
            get { return base.Minimum; }
            set
            {
                // Same as Maximum, but for the lower bound.
                base.Minimum = value;
                if (m_DefaultValue < base.Minimum)
                { m_DefaultValue = base.Minimum; }
            }
        }
    }
}
