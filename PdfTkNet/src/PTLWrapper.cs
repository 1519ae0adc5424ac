/*
 * Wraps native PDF objects (destinations, actions, annotations, border styles, colours, dates,
 * rectangles and parameter holders) in managed classes, each holding a typed pointer in m_native
 * that getNative hands out. Concrete subclasses pass a fixed type code, read from a static method
 * on their base class, to the base constructor. Every Dispose override forwards its flag unchanged
 * up the chain, and root classes call ReleaseNative on both the explicit and the finalizer path.
 * The PdfTk namespace declares fixed-size structs whose assign and destroy operations forward to
 * NativeMethods.
 */
using System;
using PdfTk;

namespace PdfTkNet
{
    public partial class PtlDest : IDisposable {
        /// <summary>
        /// The pointer type is qualified as PdfTk.PtlDest so it names the 288-byte native struct
        /// declared further down, not this managed class of the same name.
        /// </summary>
        protected unsafe PdfTk.PtlDest* m_native;
        /// <summary>
        /// Returns the stored pointer as is, without copying the native object, so the caller and
        /// this wrapper refer to the same native memory.
        /// </summary>
        public unsafe PdfTk.PtlDest* getNative(){ return m_native; }
        /// <summary>
        /// These are static methods rather than const fields, so the value is read at run time and
        /// is not copied into calling assemblies when they compile. The destination codes run
        /// contiguously from 0 to 8, and TYPE_NONE is the only one that no subclass here passes to
        /// the base constructor.
        /// </summary>
        public unsafe static int TYPE_NONE() { return 0; }
        public unsafe static int TYPE_XYZ() { return 1; }
        public unsafe static int TYPE_FIT() { return 2; }
        public unsafe static int TYPE_FIT_H() { return 3; }
        public unsafe static int TYPE_FIT_V() { return 4; }
        public unsafe static int TYPE_FIT_R() { return 5; }
        public unsafe static int TYPE_FIT_B() { return 6; }
        public unsafe static int TYPE_FIT_BH() { return 7; }
        public unsafe static int TYPE_FIT_BV() { return 8; }

        /// <summary>
        /// Both branches call ReleaseNative, so a finalizer-driven call (disposing false) releases
        /// the native object exactly as an explicit Dispose does. The U1 attribute marks the flag
        /// as a one-byte boolean, the size of a native C++ bool.
        /// </summary>
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
            if (disposing){
                this.ReleaseNative();
            } else {
                this.ReleaseNative();
            }
        }
                
        /// <summary>
        /// Dispose(true) runs first so the native object is released, then SuppressFinalize tells
        /// the runtime to skip any finalizer for this object, which keeps the release path from
        /// running a second time later.
        /// </summary>
        public void Dispose() {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Shared base for the two go-to actions. It adds no state of its own and only forwards a type
    /// code, and optionally a source action, to PtlAction.
    /// </summary>
    public class PtlActionAbsGoTo : PtlAction {
        /// <summary>
        /// The cast to PtlAction selects the base constructor taking (int, PtlAction). The type
        /// code is given separately from the source, so the copy's code comes from the argument,
        /// not from obj.
        /// </summary>
        public PtlActionAbsGoTo(int type, PtlActionAbsGoTo obj)
            : base(type, (PtlAction)obj) {}
        public PtlActionAbsGoTo(int type)
            : base(type) {}

        /// <summary>
        /// The try block is empty, so the finally always runs and the base dispose is always
        /// reached. Code in a finally block is not cut short by a thread abort on the .NET
        /// Framework. The same flag is passed on, so the root class sees whether the call came from
        /// Dispose() or from a finalizer.
        /// </summary>
        protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
            if (disposing){
                try {
                } finally {
                    base.Dispose(true);
                }
            } else {
                try {
                } finally {
                    base.Dispose(false);
                }
            }
        }

    }

    public class PtlActionGoTo : PtlActionAbsGoTo {
        /// <summary>
        /// Passes action code 1 to the shared go-to base. It is written as a literal, unlike the
        /// destination and annotation codes, which come from named methods.
        /// </summary>
        public PtlActionGoTo() : base(1) {}

        /// <summary>
        /// Same empty-try pattern as the base: the override adds no cleanup and only makes sure
        /// PtlActionAbsGoTo's dispose runs with the caller's flag.
        /// </summary>
        protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
            if (disposing){
                try {
                } finally {
                    base.Dispose(true);
                }
            } else {
                try {
                } finally {
                    base.Dispose(false);
                }
            }
        }
    }

    public class PtlActionGoToR : PtlActionAbsGoTo {
        /// <summary>
        /// Passes action code 2. Both go-to classes share PtlActionAbsGoTo and differ only in this
        /// number.
        /// </summary>
        public PtlActionGoToR():base(2) {}

        protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
            if (disposing){
                try {
                } finally {
                    base.Dispose(true);
                }
            } else {
                try {
                } finally {
                    base.Dispose(false);
                }
            }
        }
    }

    public partial class PtlLaunchWin :
    IDisposable
    {
        /// <summary>
        /// Qualified with PdfTk for the same reason as in PtlDest: the managed class and the native
        /// type share the name PtlLaunchWin.
        /// </summary>
        protected unsafe PdfTk.PtlLaunchWin* m_native;
        public unsafe PdfTk.PtlLaunchWin* getNative(){ return m_native; }
        /// <summary>
        /// Operation names are returned as lowercase strings, "open" and "print", exactly as
        /// written here.
        /// </summary>
        public unsafe static String OP_OPEN() { return "open"; }
        public unsafe static String OP_PRINT() { return "print"; }

        /// <summary>
        /// Releases the native launch parameters on both paths, matching the other root wrappers in
        /// this file.
        /// </summary>
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing){
            if (disposing){
                this.ReleaseNative();
            } else {
                this.ReleaseNative();
            }
        }
                
        public void Dispose() {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }

    public class PtlActionLaunch : PtlAction {
        /// <summary>
        /// Launch action code 4. It derives straight from PtlAction, not from the go-to base.
        /// </summary>
        public PtlActionLaunch():base(4) {}

        /// <summary>
        /// Adds nothing beyond forwarding the flag, so disposing a PtlActionLaunch runs exactly
        /// PtlAction's release logic.
        /// </summary>
        protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
            if (disposing){
                try {
                } finally {
                    base.Dispose(true);
                }
            } else {
                try {
                } finally {
                    base.Dispose(false);
                }
            }
        }

    }

    public class PtlActionURI : PtlAction {
        /// <summary>
        /// URI action code 6. The action codes used here are 1, 2, 4 and 6, all passed as literals
        /// to the PtlAction constructor.
        /// </summary>
        public PtlActionURI():base(6) {}

        protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
            if (disposing){
                try {
                } finally {
                    base.Dispose(true);
                }
            } else {
                try {
                } finally {
                    base.Dispose(false);
                }
            }
        }
    }
}


namespace PdfTk
{
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    using Microsoft.VisualC;

        /// <summary>
        /// The struct declares no fields and fixes its size at 288 bytes with sequential layout.
        /// Managed code can therefore reserve storage for the native destination while its contents
        /// stay opaque and are reached only through NativeMethods.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Size = 288)]
        public struct PtlDest
        {
            /// <summary>
            /// SpecialName flags the method as special to tools. Copying goes through AssignDest
            /// rather than a byte copy, so any copy logic on the native side is kept.
            /// </summary>
            [SpecialName]
            public static unsafe void op_Assign(PtlDest* target, PtlDest* source)
            {
                // The target comes first and the source second. Swapping them would overwrite the
                // source destination.
                NativeMethods.AssignDest(target, source);
            }

            /// <summary>
            /// Destroy takes the struct's address and forwards it to DestroyDest, which is the path
            /// that tears down a native destination.
            /// </summary>
            [SpecialName]
            public static unsafe void Destroy(PtlDest* dest)
            {
                NativeMethods.DestroyDest(dest);
            }
        }
    }


namespace PdfTkNet {
    public class PtlDestFit :
    PtlDest
    {
        /// <summary>
        /// Passes TYPE_FIT (2) to PtlDest. Each destination subclass below differs only in the code
        /// it passes.
        /// </summary>
        public PtlDestFit() : base(TYPE_FIT()) {}

        /// <summary>
        /// Forwards the flag only, so PtlDest.Dispose and its ReleaseNative call do the actual work
        /// for every destination subclass.
        /// </summary>
        protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]  bool disposing){
            if (disposing){
                try {
                } finally {
                    base.Dispose(true);
                }
            } else {
                try {
                } finally {
                    base.Dispose(false);
                }
            }
        }

    }

    public class PtlDestFitB :
    PtlDest
    {
        /// <summary>
        /// Passes TYPE_FIT_B (6).
        /// </summary>
        public PtlDestFitB() : base(TYPE_FIT_B()) {}

        protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]  bool disposing){
            if (disposing){
                try {
                } finally {
                    base.Dispose(true);
                }
            } else {
                try {
                } finally {
                    base.Dispose(false);
                }
            }
        }

    }

    public class PtlDestFitBH :
    PtlDest
    {
        /// <summary>
        /// Passes TYPE_FIT_BH (7).
        /// </summary>
        public PtlDestFitBH() : base (TYPE_FIT_BH()) {}

        protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]  bool disposing){
            if (disposing){
                try {
                } finally {
                    base.Dispose(true);
                }
            } else {
                try {
                } finally {
                    base.Dispose(false);
                }
            }
        }

    }

    public class PtlDestFitBV :
    PtlDest
    {
        /// <summary>
        /// Passes TYPE_FIT_BV (8), the highest destination code defined.
        /// </summary>
        public PtlDestFitBV() : base (TYPE_FIT_BV()) {}

        protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]  bool disposing){
            if (disposing){
                try {
                } finally {
                    base.Dispose(true);
                }
            } else {
                try {
                } finally {
                    base.Dispose(false);
                }
            }
        }

    }

    public class PtlDestFitH :
    PtlDest
    {
        /// <summary>
        /// Passes TYPE_FIT_H (3).
        /// </summary>
        public PtlDestFitH() : base(TYPE_FIT_H()) {}

        protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]  bool disposing){
            if (disposing){
                try {
                } finally {
                    base.Dispose(true);
                }
            } else {
                try {
                } finally {
                    base.Dispose(false);
                }
            }
        }
    }

    public class PtlDestFitR :
    PtlDest
    {
        /// <summary>
        /// Passes TYPE_FIT_R (5).
        /// </summary>
        public PtlDestFitR() : base(TYPE_FIT_R()) {}

        protected override void  Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]  bool disposing){
            if (disposing){
                try {
                } finally {
                    base.Dispose(true);
                }
            } else {
                try {
                } finally {
                    base.Dispose(false);
                }
            }
        }
    }

    public class PtlDestFitV :
    PtlDest
    {
        /// <summary>
        /// Passes TYPE_FIT_V (4).
        /// </summary>
        public PtlDestFitV() : base(TYPE_FIT_V()) {}

        protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]  bool disposing){
            if (disposing){
                try{
                } finally {
                    base.Dispose(true);
                }
            } else {
                try{
                } finally {
                    base.Dispose(false);
                }
            }
        }
    }

    public class PtlDestXYZ :
    PtlDest
    {
        /// <summary>
        /// Passes TYPE_FIT_XYZ (1), the lowest code any destination subclass uses.
        /// </summary>
        public PtlDestXYZ() : base(TYPE_XYZ()) {}

        protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]  bool disposing){
            if (disposing) {
                try {
                } finally {
                    base.Dispose(true);
                }
            } else {
                try {
                } finally {
                    base.Dispose(false);
                }
            }
        }
    }

    public class PtlFileSystemCode :
    IDisposable
    {
        /// <summary>
        /// Declared like the other wrappers' native pointer. The shown constructor leaves it at its
        /// default value.
        /// </summary>
        protected unsafe PdfTk.PtlFileSystemCode* m_native;
        public unsafe PdfTk.PtlFileSystemCode* getNative(){ return m_native; }
        /// <summary>
        /// File system codes run from 0 to 3 and are returned as Int32.
        /// </summary>
        public unsafe static Int32 FILE() { return 0; }
        public unsafe static Int32 MAC() { return 1; }
        public unsafe static Int32 DOS() { return 2; }
        public unsafe static Int32 UNIX() { return 3; }

        /// <summary>
        /// The constructor takes no type code and does no work, unlike the typed wrappers above.
        /// </summary>
        public PtlFileSystemCode()
        {
        }

        /// <summary>
        /// The body is empty, so unlike the other root classes this Dispose never calls
        /// ReleaseNative and releases nothing.
        /// </summary>
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing){
        }
                
        /// <summary>
        /// With the empty Dispose(bool), the only effect here is SuppressFinalize.
        /// </summary>
        public void Dispose() {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }

    public partial class PtlRect :
    IDisposable
    {
        /// <summary>
        /// Pointer to the native rectangle. PtlRect has no type codes or subclasses in this file.
        /// </summary>
        protected unsafe PdfTk.PtlRect* m_native;
        public unsafe PdfTk.PtlRect* getNative(){ return m_native; }

        /// <summary>
        /// Releases the native rectangle whether the call came from Dispose() or from a finalizer.
        /// </summary>
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing){
            if (disposing) {
                this.ReleaseNative();
            } else {
                this.ReleaseNative();
            }
        }
                
        public void Dispose() {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }

    public partial class PtlDate :
    IDisposable
    {
        /// <summary>
        /// Refers to the 84-byte PdfTk.PtlDate struct declared below, whose copy and destroy go
        /// through AssignDate and DestroyDate.
        /// </summary>
        protected unsafe PdfTk.PtlDate* m_native;
        public unsafe PdfTk.PtlDate* getNative(){ return m_native; }

        /// <summary>
        /// Same release-on-both-paths rule as the other root wrappers.
        /// </summary>
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing){
            if ( disposing ){
                this.ReleaseNative();
            } else {
                this.ReleaseNative();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }

    public partial class PtlColor :
    IDisposable
    {
        /// <summary>
        /// Pointer to the native colour. The three device-colour subclasses below all share it
        /// through this base.
        /// </summary>
        protected unsafe PdfTk.PtlColor* m_native;
        public unsafe PdfTk.PtlColor* getNative(){ return m_native; }

        /// <summary>
        /// Colour codes start at 1, not 0. The Gray, RGB and CMYK subclasses pass 1, 2 and 3 in
        /// that order.
        /// </summary>
        public unsafe static Int32 TYPE_DEVICE_GRAY() { return 1; }
        public unsafe static Int32 TYPE_DEVICE_RGB() { return 2; }
        public unsafe static Int32 TYPE_DEVICE_CMYK() { return 3; }

        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing){
            if (disposing) {
                this.ReleaseNative();
            } else {
                this.ReleaseNative();
            }
        }
                
        public void Dispose() {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }

    public partial class PtlLineDashPattern :
    IDisposable
    {
        /// <summary>
        /// Pointer to the native dash pattern. This class exposes no codes and has no subclasses
        /// here.
        /// </summary>
        protected unsafe PdfTk.PtlLineDashPattern* m_native;
        public unsafe PdfTk.PtlLineDashPattern* getNative(){ return m_native; }

        /// <summary>
        /// Releases the dash pattern's native object on both dispose paths.
        /// </summary>
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing){
            if (disposing) {
                this.ReleaseNative();
            } else {
                this.ReleaseNative();
            }
        }
                
        public void Dispose() {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }

    public partial class PtlBorderStyle : IDisposable {
        protected unsafe PdfTk.PtlBorderStyle* m_native;
        public unsafe PdfTk.PtlBorderStyle* getNative(){ return m_native; }
        /// <summary>
        /// Border style codes run from 1 to 5, and each one is used by exactly one PtlBorderStyle
        /// subclass below.
        /// </summary>
        public unsafe static Int32 TYPE_SOLID() { return 1; }
        public unsafe static Int32 TYPE_DASHED() { return 2; }
        public unsafe static Int32 TYPE_BEVELED() { return 3; }
        public unsafe static Int32 TYPE_INSET() { return 4; }
        public unsafe static Int32 TYPE_UNDERLINE() { return 5; }

        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing){
            if (disposing) {
                this.ReleaseNative();
            } else {
                this.ReleaseNative();
            }
        }
  
        public void Dispose() {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
    
    public partial class PtlAnnot:
    IDisposable
    {
        /// <summary>
        /// Pointer shared by all annotation subclasses. Popup, link and the markup family all reach
        /// it through this base.
        /// </summary>
        protected unsafe PdfTk.PtlAnnot* m_native;
        public unsafe PdfTk.PtlAnnot* getNative(){ return m_native; }

        /// <summary>
        /// Annotation type codes are not contiguous: 1, 2, 13, 16, 17 and 20. Code that indexes by
        /// type cannot assume a dense range. TYPE_WIDGET has no subclass in this file.
        /// </summary>
        public unsafe static Int32 TYPE_TEXT() { return 1; }
        public unsafe static Int32 TYPE_LINK() { return 2; }
        public unsafe static Int32 TYPE_STAMP() { return 13; }
        public unsafe static Int32 TYPE_POPUP() { return 16; }
        public unsafe static Int32 TYPE_FILE_ATTACHMENT() { return 17; }
        public unsafe static Int32 TYPE_WIDGET() { return 20; }

        /// <summary>
        /// Flags are distinct powers of two from 1 to 512, so they combine with bitwise OR and are
        /// tested with AND. For example, FLAG_PRINT() | FLAG_READONLY() gives 4 | 64 = 68, and 68
        /// &amp; FLAG_HIDDEN() is 0, so hidden is not set.
        /// </summary>
        public unsafe static Int32 FLAG_INVISIBLE() { return 1; }
        public unsafe static Int32 FLAG_HIDDEN() { return 2; }
        public unsafe static Int32 FLAG_PRINT() { return 4; }
        public unsafe static Int32 FLAG_NOZOOM() { return 8; }
        public unsafe static Int32 FLAG_NOROTATE() { return 16; }
        public unsafe static Int32 FLAG_NOVIEW() { return 32; }
        public unsafe static Int32 FLAG_READONLY() { return 64; }
        public unsafe static Int32 FLAG_LOCKED() { return 128; }
        public unsafe static Int32 FLAG_TOGGLE_NOVIEW() { return 256; }
        /// <summary>
        /// 512 is the highest flag, so all ten flags fit in the low ten bits, 1023 when all are
        /// set.
        /// </summary>
        public unsafe static Int32 FLAG_LOCKED_CONTENTS() { return 512; }

        /// <summary>
        /// Root dispose for every annotation class. The subclass overrides forward here, and
        /// ReleaseNative runs on both paths.
        /// </summary>
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing){
            if (disposing) {
                this.ReleaseNative();
            } else {
                this.ReleaseNative();
            }
        }
                
        public void Dispose() {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }

    public class PtlBorderStyleSolid :
    PtlBorderStyle
    {
        /// <summary>
        /// The copy constructor passes the fixed solid code together with the source cast to
        /// PtlBorderStyle, which selects the base overload taking a code and a border style. The
        /// other border style subclasses follow the same shape.
        /// </summary>
        public PtlBorderStyleSolid(PtlBorderStyleSolid obj):base(TYPE_SOLID(), (PtlBorderStyle)obj) {}
        public PtlBorderStyleSolid() : base(TYPE_SOLID()) {}

        /// <summary>
        /// Forwards the flag so PtlBorderStyle's ReleaseNative does the release. Adding cleanup
        /// here would have to come before the base call in the finally.
        /// </summary>
        protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing){
            if (disposing){
                try{
                } finally {
                    base.Dispose(true);
                }
            } else {
                try{
                } finally {
                    base.Dispose(false);
                }
            }
        }
    }

    public class PtlBorderStyleDashed :
    PtlBorderStyle
    {
        /// <summary>
        /// Dashed code 2. The dash lengths themselves are not set by this constructor.
        /// </summary>
        public PtlBorderStyleDashed(PtlBorderStyleDashed obj):base(TYPE_DASHED(), (PtlBorderStyle)obj) {}
        public PtlBorderStyleDashed():base(TYPE_DASHED()) {}

        protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                try {
                } finally {
                    base.Dispose(true);
                }
            } else {
                try {
                } finally {
                    base.Dispose(false);
                }
            }
        }
    }

    public class PtlBorderStyleBeveled :
    PtlBorderStyle
    {
        /// <summary>
        /// Beveled code 3, passed the same way in both constructors.
        /// </summary>
        public PtlBorderStyleBeveled(PtlBorderStyleBeveled obj):base(TYPE_BEVELED(), (PtlBorderStyle)obj) {}
        public PtlBorderStyleBeveled():base(TYPE_BEVELED()) {}

        protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                }
                finally {
                    base.Dispose(true);
                }
            }
            else {
                try {
                } finally {
                    base.Dispose(false);
                }
            }
        }
    }

    public class PtlBorderStyleInset :
    PtlBorderStyle
    {
        /// <summary>
        /// Inset code 4.
        /// </summary>
        public PtlBorderStyleInset(PtlBorderStyleInset obj):base(TYPE_INSET(), (PtlBorderStyle)obj) {}
        public PtlBorderStyleInset():base(TYPE_INSET()) {}

        protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing){
            if (disposing){
                try{
                } finally {
                    base.Dispose(true);
                }
            } else {
                try{
                } finally {
                    base.Dispose(false);
                }
            }
        }
    }

    public class PtlBorderStyleUnderline:
    PtlBorderStyle 
    {
        /// <summary>
        /// Underline code 5, the last border style code.
        /// </summary>
        public PtlBorderStyleUnderline(PtlBorderStyleUnderline obj):base(TYPE_UNDERLINE(), (PtlBorderStyle)obj) {}
        public PtlBorderStyleUnderline():base(TYPE_UNDERLINE()) {}

        protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                try {
                } finally {
                    base.Dispose(true);
                }
            } else {
                try {
                } finally {
                    base.Dispose(false);
                }
            }
        }
    }

    public class PtlColorDeviceGray :
    PtlColor
    {
        /// <summary>
        /// Gray colour code 1.
        /// </summary>
        public PtlColorDeviceGray() : base(TYPE_DEVICE_GRAY()) {}

        protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                try {
                } finally {
                    base.Dispose(true);
                }
            } else {
                try {
                } finally {
                    base.Dispose(false);
                }
            }
        }
    }

    public class PtlColorDeviceRGB :
    PtlColor
    {
        /// <summary>
        /// RGB colour code 2.
        /// </summary>
        public PtlColorDeviceRGB(): base(TYPE_DEVICE_RGB()) {}

        protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing){
            if (disposing)
            {
                try {
                } finally {
                    base.Dispose(true);
                }
            }
            else {
                try {
                } finally {
                    base.Dispose(false);
                }
            }
        }
    }

    public class PtlColorDeviceCMYK :
    PtlColor
    {
        /// <summary>
        /// CMYK colour code 3.
        /// </summary>
        public PtlColorDeviceCMYK() : base(TYPE_DEVICE_CMYK()) {}

        protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                try {
                } finally {
                    base.Dispose(true);
                }
            } else {
                try {
                } finally {
                    base.Dispose(false);
                }
            }
        }

    }
}

namespace PdfTk
{
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;

        /// <summary>
        /// Fixed at 84 bytes with sequential layout and no declared fields, so the date's contents
        /// are reached only through the NativeMethods calls below.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Size = 84)]
        public struct PtlDate
        {
            [SpecialName]
            public static unsafe void op_Assign(PtlDate* target, PtlDate* source)
            {
                // Copies through AssignDate, target first, the same order as AssignDest for
                // destinations.
                NativeMethods.AssignDate(target, source);
            }

            [SpecialName]
            public static unsafe void Destroy(PtlDate* date)
            {
                // Hands the date's address to DestroyDate, the teardown for a native date.
                NativeMethods.DestroyDate(date);
            }
        }
}

namespace PdfTkNet
{
    public class PtlAnnotPopup :
    PtlAnnot
    {
        /// <summary>
        /// Popup uses code 16 and derives directly from PtlAnnot, not from PtlAnnotMarkup like
        /// text, stamp and file attachment.
        /// </summary>
        public PtlAnnotPopup(PtlAnnotPopup obj):base(TYPE_POPUP(), (PtlAnnot)obj) {}
        public PtlAnnotPopup():base(TYPE_POPUP()) {}

        protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing){
            if (disposing){
                try {
                } finally {
                    base.Dispose(true);
                }
            } else {
                try {
                } finally {
                    base.Dispose(false);
                }
            }
        }
    }

    public class PtlAnnotMarkup:
    PtlAnnot
    {
        /// <summary>
        /// This copy constructor reads the code from obj.getType() rather than a fixed value, so a
        /// copy keeps the source's code. Copying a stamp keeps 13, for example. A null obj fails at
        /// that call, before any base constructor runs.
        /// </summary>
        public PtlAnnotMarkup(PtlAnnotMarkup obj):base(obj.getType(), (PtlAnnot)obj) {}
        /// <summary>
        /// Lets subclasses set their own code while copying. File attachment, text and stamp call
        /// this with 17, 1 and 13.
        /// </summary>
        public PtlAnnotMarkup(Int32 type, PtlAnnotMarkup obj) : base(type, (PtlAnnot) obj) {}
        /// <summary>
        /// Used by the markup subclasses' parameterless constructors, which pass their TYPE_ code.
        /// </summary>
        public PtlAnnotMarkup(Int32 type) : base(type) {}

        protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing){
            if (disposing) {
                try {
                } finally {
                    base.Dispose(true);
                }
            } else {
                try {
                } finally {
                    base.Dispose(false);
                }
            }
        }
    }

    public partial class PtlParamInput:
    IDisposable
    {
        protected unsafe PdfTk.PtlParamInput* m_native;
        /// <summary>
        /// Holds a managed stream next to the native pointer. The Dispose below calls ReleaseNative
        /// and does not refer to this field directly.
        /// </summary>
        protected System.IO.Stream m_inStream;
        public unsafe PdfTk.PtlParamInput* getNative(){ return m_native; }

        /// <summary>
        /// Releases the native input on both paths, like the other root wrappers.
        /// </summary>
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
            if (disposing){
                this.ReleaseNative();
            } else {
                this.ReleaseNative();
            }
        }
                
        public void Dispose() {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }

    public partial class PtlParamOutput:
    IDisposable
    {
        /// <summary>
        /// Pointer to the native output parameters. The class has the same shape as PtlParamInput
        /// but no stream field.
        /// </summary>
        protected unsafe PdfTk.PtlParamOutput* m_native;
        public unsafe PdfTk.PtlParamOutput* getNative(){ return m_native; }

        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
            if (disposing){
                this.ReleaseNative();
            } else {
                this.ReleaseNative();
            }
        }
                
        public void Dispose() {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }

    public class PtlAnnotFileAttachment :
    PtlAnnotMarkup
    {
        /// <summary>
        /// Icon names are returned verbatim, with mixed case such as "PushPin" and "Paperclip". A
        /// caller building names by hand must match these spellings exactly.
        /// </summary>
        public unsafe static String ICON_NAME_GRAPH() { return "Graph"; }
        public unsafe static String ICON_NAME_PUSHPIN() { return "PushPin"; }
        public unsafe static String ICON_NAME_PAPERCLIP() { return "Paperclip"; }
        public unsafe static String ICON_NAME_TAG() { return "Tag"; }

        /// <summary>
        /// Fixes the code at 17 and casts the source to PtlAnnotMarkup to pick the (Int32,
        /// PtlAnnotMarkup) overload. A copy of any markup object passed in is therefore labelled as
        /// a file attachment.
        /// </summary>
        public PtlAnnotFileAttachment(PtlAnnotFileAttachment obj):base(TYPE_FILE_ATTACHMENT(), (PtlAnnotMarkup)obj) {}
        public PtlAnnotFileAttachment():base(TYPE_FILE_ATTACHMENT()) {}

        protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing){
            if (disposing) {
                try {
                } finally {
                    base.Dispose(true);
                }
            } else {
                try {
                } finally {
                    base.Dispose(false);
                }
            }
        }
    }

    public class PtlAnnotLink:
    PtlAnnot
    {
        /// <summary>
        /// Highlighting modes are single uppercase letters: "N", "I", "O" and "P".
        /// </summary>
        public unsafe static String HIGHLIGHTING_MODE_NONE() { return "N"; }
        public unsafe static String HIGHLIGHTING_MODE_INVERT() { return "I"; }
        public unsafe static String HIGHLIGHTING_MODE_OUTLINE() { return "O"; }
        public unsafe static String HIGHLIGHTING_MODE_PUSH() { return "P"; }

        /// <summary>
        /// Fixes the code at TYPE_LINK (2) and copies through PtlAnnot's (Int32, PtlAnnot)
        /// overload.
        /// </summary>
        public PtlAnnotLink(PtlAnnotLink obj) : base(TYPE_LINK(), (PtlAnnot)obj) {}
        public PtlAnnotLink():base(TYPE_LINK()) {}

        protected override void  Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                try {
                } finally {
                    base.Dispose(true);
                }
            } else {
                try {
                } finally {
                    base.Dispose(false);
                }
            }
        }

    }

    public partial class PtlAnnots:
    IDisposable
    {
        /// <summary>
        /// Pointer to the native annotation collection. The class exposes no type codes and has no
        /// subclasses here.
        /// </summary>
        protected unsafe PdfTk.PtlAnnots* m_native;
        public unsafe PdfTk.PtlAnnots* getNative(){ return m_native; }

        /// <summary>
        /// Releases the collection's native object on both dispose paths.
        /// </summary>
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing){
            if (disposing){
                this.ReleaseNative();
            } else {
                this.ReleaseNative();
            }
        }
                
        public void Dispose() {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
    public class PtlAnnotText :
    PtlAnnotMarkup
    {
        /// <summary>
        /// Text annotation icon names, returned verbatim with mixed case, for example
        /// "NewParagraph".
        /// </summary>
        public unsafe static String ICON_NAME_COMMENT() { return "Comment"; }
        public unsafe static String ICON_NAME_KEY() { return "Key"; }
        public unsafe static String ICON_NAME_NOTE() { return "Note"; }
        public unsafe static String ICON_NAME_HELP() { return "Help"; }
        public unsafe static String ICON_NAME_NEWPARAGRAPH() { return "NewParagraph"; }
        public unsafe static String ICON_NAME_PARAGRAPH() { return "Paragraph"; }
        public unsafe static String ICON_NAME_INSERT() { return "Insert"; }

        /// <summary>
        /// Fixes the code at TYPE_TEXT (1) whatever the source's own code is, unlike
        /// PtlAnnotMarkup's single-argument copy constructor.
        /// </summary>
        public PtlAnnotText(PtlAnnotText obj):base(TYPE_TEXT(), (PtlAnnotMarkup) obj) {}
        public PtlAnnotText():base(TYPE_TEXT()) {}

        protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
            if ( disposing ) {
                try {
                } finally {
                    base.Dispose(true);
                }
            } else {
                try {
                } finally {
                    base.Dispose(false);
                }
            }
        }
    }

    public class PtlAnnotStamp:
    PtlAnnotMarkup
    {
        /// <summary>
        /// Stamp icon names. Most plain names have a counterpart with an "SB" prefix, such as
        /// "Final" and "SBFinal", and some exist only with the prefix, such as "SBVoid" and
        /// "SBCompleted".
        /// </summary>
        public unsafe static String ICON_NAME_APPROVED() { return "Approved"; }
        public unsafe static String ICON_NAME_EXPERIMENTAL() { return "Experimental"; }
        public unsafe static String ICON_NAME_NOT_APPROVED() { return "NotApproved"; }
        public unsafe static String ICON_NAME_AS_IS() { return "AsIs"; }
        public unsafe static String ICON_NAME_EXPIRED() { return "Expired"; }
        public unsafe static String ICON_NAME_NOT_FOR_PUBLIC_RELEASE() { return "NotForPublicRelease"; }
        public unsafe static String ICON_NAME_CONFIDENTIAL() { return "Confidential"; }
        public unsafe static String ICON_NAME_FINAL() { return "Final"; }
        public unsafe static String ICON_NAME_SOLD() { return "Sold"; }
        public unsafe static String ICON_NAME_DEPARTMENTAL() { return "Departmental"; }
        public unsafe static String ICON_NAME_FOR_COMMENT() { return "ForComment"; }
        public unsafe static String ICON_NAME_TOP_SECRET() { return "TopSecret"; }
        public unsafe static String ICON_NAME_DRAFT() { return "Draft"; }
        public unsafe static String ICON_NAME_FOR_PUBLIC_RELEASE() { return "ForPublicRelease"; }
        public unsafe static String ICON_NAME_SB_APPROVED() { return "SBApproved"; }
        public unsafe static String ICON_NAME_SB_NOT_APPROVED() { return "SBNotApproved"; }
        public unsafe static String ICON_NAME_SB_NOT_FOR_PUBLIC_RELEASE() { return "SBNotForPublicRelease"; }
        public unsafe static String ICON_NAME_SB_CONFIDENTIAL() { return "SBConfidential"; }
        public unsafe static String ICON_NAME_SB_FINAL() { return "SBFinal"; }
        public unsafe static String ICON_NAME_SB_FOR_COMMENT() { return "SBForComment"; }
        public unsafe static String ICON_NAME_SB_DRAFT() { return "SBDraft"; }
        public unsafe static String ICON_NAME_SB_FOR_PUBLIC_RELEASE() { return "SBForPublicRelease"; }
        public unsafe static String ICON_NAME_SB_COMPLETED() { return "SBCompleted"; }
        public unsafe static String ICON_NAME_SB_INFORMATIONONLY() { return "SBInformationOnly"; }
        public unsafe static String ICON_NAME_SB_PRELIMINARYRESULTS() { return "SBPreliminaryResults"; }
        public unsafe static String ICON_NAME_SB_VOID() { return "SBVoid"; }

        /// <summary>
        /// Fixes the code at TYPE_STAMP (13) and copies through the markup overload.
        /// </summary>
        public PtlAnnotStamp(PtlAnnotStamp obj):base(TYPE_STAMP(), (PtlAnnotMarkup)obj) {}
        public PtlAnnotStamp():base(TYPE_STAMP()) {}

        /// <summary>
        /// Forwards the flag so the annotation root's ReleaseNative handles the release. The stamp
        /// adds no cleanup of its own.
        /// </summary>
        protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing) {
                try {
                } finally {
                    base.Dispose(true);
                }
            } else {
                try {
                } finally {
                    base.Dispose(false);
                }
            }
        }
    }

    public partial class PtlParamFont:
    IDisposable
    {
        /// <summary>
        /// Pointer to the native font parameters, disposed like the other root wrappers.
        /// </summary>
        protected unsafe PdfTk.PtlParamFont* m_native;
        public unsafe PdfTk.PtlParamFont* getNative(){ return m_native; }

        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing){
            if (disposing){
                this.ReleaseNative();
            } else {
                this.ReleaseNative();
            }
        }
                
        public void Dispose() {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }

    public partial class PtlParamAppearence:
    IDisposable
    {
        /// <summary>
        /// Pointer to the native appearance parameters. The class name is used with its own
        /// spelling, and the qualified pointer type must match it.
        /// </summary>
        protected unsafe PdfTk.PtlParamAppearence* m_native;
        public unsafe PdfTk.PtlParamAppearence* getNative(){ return m_native; }

        /// <summary>
        /// Releases the appearance parameters' native object on both dispose paths.
        /// </summary>
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing){
            if (disposing){
                this.ReleaseNative();
            } else {
                this.ReleaseNative();
            }
        }
                
        public void Dispose() {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
}
