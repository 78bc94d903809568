namespace ClasesGlobalesPNPTool.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    ///   Only the ResourceManager is kept: every text is read by key through
    ///   FuncionesGenerales.DevuelveCadenaRecurso.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ClasesGlobalesPNPTool.Resources.Resources", typeof(Resources).Assembly);
                    // The code asks for both "error" and "Error", and a resx cannot hold two names that
                    // differ only in case, so lookups ignore case.
                    temp.IgnoreCase = true;
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
    }
}
