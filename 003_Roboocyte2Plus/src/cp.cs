namespace Roboocyte2Plus
{
    /// <summary>
    /// One compound row of a dose-response query: recording ID, concentration, its unit and the compound name.
    /// </summary>
    class cp<TRecID, TConc, TConcUnit, TCompoundName>
    {
        public TRecID recID;
        public TConc conc;
        public TConcUnit concUnit;
        public TCompoundName compoundName;

        public cp(TRecID recID, TConc conc, TConcUnit concUnit, TCompoundName compoundName)
        {
            this.recID = recID;
            this.conc = conc;
            this.concUnit = concUnit;
            this.compoundName = compoundName;
        }
    }
}
