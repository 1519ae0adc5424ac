/*
 * Runs follow-up actions for a batch of InterfaceModel entries. Interface() walks the list in
 * order, picks a trigger for each entry from its Type and XML, and that trigger writes an
 * interface file through ConMasUtility.SavePinInterfaceFile, tagged "def" or "rep". Pin reports
 * always qualify; table reports qualify only when IsTableReportRegistImmediately returns false.
 * Dispose only clears the list, so a later Interface() call does nothing.
 */
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Util;
using Wellarix.ConMasCooperationTable;
using Wellarix.Standard.Db;
using System;
using System.Collections.Generic;

namespace Wellarix.BrilaTra.Trigger
{
    public class TriggerManager : IDisposable
    {
        private ConnectionManager cm;
        private List<InterfaceModel> InterfaceDatas { get; set; }
        private BaseTrigger Trigger { get; set; }

        public TriggerManager(List<InterfaceModel> ifDatas, ConnectionManager cm)
        {
            // With a null list, neither field is set and Interface() returns at once.
            if (ifDatas == null) return;
            InterfaceDatas = ifDatas;
            this.cm = cm;
        }

        /// <summary>
        /// The finalizer calls Dispose, which here only drops the list reference.
        /// </summary>
        ~TriggerManager()
        {
            Dispose();
        }

        public void Interface()
        {
            if (InterfaceDatas == null) return;
            // Queried once before the loop, so every entry in the batch is judged by the same
            // answer.
            var isTable = ReportTable.IsTableReportRegistImmediately(cm);
            foreach (var ifData in InterfaceDatas)
            {
                // Reset on each pass so that an entry matching no condition does not rerun the
                // previous entry's trigger.
                Trigger = null;
                if (ifData.Type == InterfaceModel.TriggerType.DefTopChange)
                {
                    // Example: a table report while immediate registration is on gets no trigger
                    // here, while a pin report always gets the create trigger.
                    if (ReportTable.IsPinReport(((InterfaceDefTable)ifData).XConMas) || (ReportTable.IsTableReport(((InterfaceDefTable)ifData).XConMas) && !isTable))
                        Trigger = new ReportTableCreateTrigger();
                }
                else if (ifData.Type == InterfaceModel.TriggerType.RepTopChange)
                {
                    if (ReportTable.IsPinReport(((InterfaceRepTable)ifData).XConMas) || (ReportTable.IsTableReport(((InterfaceRepTable)ifData).XConMas) && !isTable))
                        Trigger = new ReportTableAddRecordTrigger();

                }

                // Entries of neither type, or whose report is neither pin nor an eligible table,
                // are skipped silently.
                if (Trigger != null)
                    Trigger.Execute(ifData);
            }
        }

        /// <summary>
        /// Only clears the list; the stored cm reference is left as it is.
        /// </summary>
        public void Dispose()
        {
            if (InterfaceDatas != null)
                InterfaceDatas = null;
        }
        #region abstract
        protected abstract class BaseTrigger
        {
            /// <summary>
            /// The base implementation does nothing; the concrete triggers override it.
            /// </summary>
            internal virtual void Execute(InterfaceModel interfaceData)
            {

            }
        }
        #endregion

        #region concrete

        protected class ReportTableAddRecordTrigger : BaseTrigger
        {
            internal override void Execute(InterfaceModel interfaceData)
            {
                // This check repeats the report test without the immediate-registration condition,
                // so that rule is enforced only by the selection in Interface().
                if (ReportTable.IsPinReport(((InterfaceRepTable)interfaceData).XConMas) || ReportTable.IsTableReport(((InterfaceRepTable)interfaceData).XConMas))
                    ConMasUtility.SavePinInterfaceFile(((InterfaceRepTable)interfaceData).RepTopId, "rep");
            }
        }

        protected class ReportTableCreateTrigger : BaseTrigger
        {
            internal override void Execute(InterfaceModel interfaceData)
            {
                if (ReportTable.IsPinReport(((InterfaceDefTable)interfaceData).XConMas) || ReportTable.IsTableReport(((InterfaceDefTable)interfaceData).XConMas))
                    ConMasUtility.SavePinInterfaceFile(((InterfaceDefTable)interfaceData).DefTopId, "def");
            }
        }
        #endregion
    }
}
