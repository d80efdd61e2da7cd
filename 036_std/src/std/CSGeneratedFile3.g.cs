namespace std {
    [Microsoft.VisualC.DebugInfoInPDBAttribute()]
    [Microsoft.VisualC.MiscellaneousBits(64)]
    [System.Runtime.CompilerServices.NativeCppClassAttribute()]
    internal struct ValueCopier {
        
        [System.Runtime.CompilerServices.SpecialNameAttribute()]
        public unsafe static void CopyFrom(ValueCopier* destination, ValueCopier* source) {
            Module1.tb(destination, source);
        }
    }
}
