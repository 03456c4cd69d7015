namespace Robo2PlusGUI
{
    /// <summary>
    /// An enum of the modes that are available for plotting the result values.
    /// Extensions are used to retrieve the descriptions for the modes.
    /// </summary>
    public enum ValueMode
    {
        /// <summary>
        /// Each mode has a long description, a short label with units, and the Y-axis caption read
        /// through the attribute.
        /// </summary>
        [ValueModeAttribute(Description = "Maximum Value for Current (I)", ShortDescription = "Imax(nA)", YAxisLabel = "Current [nA]")]
        Maximum,

        [ValueModeAttribute(Description = "Minimum Value for Current (I)", ShortDescription = "Imin(nA)", YAxisLabel = "Current [nA]")]
        Minimum,

        [ValueModeAttribute(Description = "Area under the Current (I) Curve", ShortDescription = "AUC(nAs)", YAxisLabel = "Area [nAs]")]
        AreaUnderTheCurve,

        [ValueModeAttribute(Description = "Average Value for Current (I)", ShortDescription = "Iaverage(nA)", YAxisLabel = "Current [nA]")]
        Average,

        [ValueModeAttribute(Description = "Extremal Value for Current (I)", ShortDescription = "Iextrem(nA)", YAxisLabel = "Current [nA]")]
        Extremum
    }
}
