/*
 * Wraps an optional macro formula sub-record of a drawing object. TryLoad returns null unless
 * ObjUtilities verifies the macro type, and otherwise loads the formula. Save writes the type word
 * followed by the formula, and writes nothing when no formula is held.
 */
namespace Infragistics.Documents.Excel.Serialization.BIFF8.OBJRecords
{
    internal class FtMacro
    {
        private ObjFmla fmla;

        private FtMacro() { }

        /// <summary>
        /// Returns a <see cref="Formula"/> if this FtMacro contains one; else null.
        /// </summary>
        public Formula GetFormula()
        {
            if (this.fmla == null)
                return null;

            return this.fmla.GetFormula();
        }

        #region Save

        public void Save(WorkbookSaveManagerExcel2003 saveManager)
        {
            // Returning early keeps the type word from being written without a formula after it.
            if (this.fmla == null)
                return;

            saveManager.CurrentRecordStream.Write((ushort)OBJRecordType.Macro);
            this.fmla.Save(saveManager);
        }

        #endregion Save

        public static FtMacro TryLoad(WorkbookLoadManagerExcel2003 loadManager)
        {
            if (!ObjUtilities.ReadAndVerifyFt(loadManager, OBJRecordType.Macro, false))
                return null;

            // The constructor is private, so this is the only way to create an instance.
            return new FtMacro { fmla = ObjFmla.Load(loadManager) };
        }

        #region Properties

        #region Public

        public ObjFmla Fmla
        {
            get { return this.fmla; }
        }

        #endregion Public

        #endregion Properties
    }
}
