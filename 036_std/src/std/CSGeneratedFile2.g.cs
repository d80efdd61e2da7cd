namespace std {
    [Microsoft.VisualC.DebugInfoInPDBAttribute()]
    [Microsoft.VisualC.MiscellaneousBits(64)]
    [System.Runtime.CompilerServices.NativeCppClassAttribute()]
    internal struct ObjectCopier {
        
        [System.Runtime.CompilerServices.SpecialNameAttribute()]
        public unsafe static void AssignFrom(ObjectCopier* destination, ObjectCopier* source) {
            Module1.sx(destination, source);
        }
    }
}
