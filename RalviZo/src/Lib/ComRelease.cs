/*
 * Fully releases COM objects, skipping nulls, non-COM objects and objects whose ToString names the
 * Excel application class; each release sits in its own try, so one failure never stops the rest.
 */
using System;
using System.Runtime.InteropServices;

namespace RalviZo.Lib
{
    public static class ComRelease {
        public static void FinalReleaseComObjects(params object[] objects) {
            if(objects == null) {
                return;
            }

            foreach(var obj in objects) {
                try {
                    if(obj == null) {
                        continue;
                    }
                    if(Marshal.IsComObject(obj) == false) {
                        continue;
                    }

                    //there can be serveral instances of Excel in memory
                    if(obj.ToString() == "Microsoft.Office.Interop.Excel.ApplicationClass") {
                        continue;
                    }

                    // Any later use of this wrapper from managed code will fail.
                    Marshal.FinalReleaseComObject(obj);

                } catch(Exception) {
                }
            }
        }
    }
}
