namespace ManagedBootstrapper.Properties {
    
    
    /// <summary>
    /// Strongly typed access to the strings in Resources.resx.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("ManagedBootstrapper.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static string SetupTitle {
            get {
                return ResourceManager.GetString("SetupTitle");
            }
        }

        internal static string ConfirmUninstall {
            get {
                return ResourceManager.GetString("ConfirmUninstall");
            }
        }

        internal static string CompleteUninstall {
            get {
                return ResourceManager.GetString("CompleteUninstall");
            }
        }

        internal static string OccursErrorOnUninstallation {
            get {
                return ResourceManager.GetString("OccursErrorOnUninstallation");
            }
        }
    }
}
