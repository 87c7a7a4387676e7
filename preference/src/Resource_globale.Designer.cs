namespace preference {
    
    
    /// <summary>
    ///   Une classe de ressource fortement typée destinée, entre autres, à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resource_globale {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resource_globale() {
        }
        
        /// <summary>
        ///   Retourne l'instance ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("preference.Resource_globale", typeof(Resource_globale).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Remplace la propriété CurrentUICulture du thread actuel pour toutes
        ///   les recherches de ressources à l'aide de cette classe de ressource fortement typée.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string active_ballon {
            get {
                return ResourceManager.GetString("active_ballon", resourceCulture);
            }
        }
        
        internal static string aqua_unknow {
            get {
                return ResourceManager.GetString("aqua_unknow", resourceCulture);
            }
        }
        
        internal static string auto_cnx {
            get {
                return ResourceManager.GetString("auto_cnx", resourceCulture);
            }
        }
        
        internal static string fail {
            get {
                return ResourceManager.GetString("fail", resourceCulture);
            }
        }
        
        internal static string key {
            get {
                return ResourceManager.GetString("key", resourceCulture);
            }
        }
        
        internal static string Lecturefail {
            get {
                return ResourceManager.GetString("Lecturefail", resourceCulture);
            }
        }
        
        internal static string mod_reg {
            get {
                return ResourceManager.GetString("mod_reg", resourceCulture);
            }
        }
        
        internal static string not_1 {
            get {
                return ResourceManager.GetString("not_1", resourceCulture);
            }
        }
        
        internal static string not_cmd {
            get {
                return ResourceManager.GetString("not_cmd", resourceCulture);
            }
        }
        
        internal static string not_found {
            get {
                return ResourceManager.GetString("not_found", resourceCulture);
            }
        }
        
        internal static string not_pid {
            get {
                return ResourceManager.GetString("not_pid", resourceCulture);
            }
        }
        
        internal static string ok {
            get {
                return ResourceManager.GetString("ok", resourceCulture);
            }
        }
        
        internal static string reboot {
            get {
                return ResourceManager.GetString("reboot", resourceCulture);
            }
        }
        
        internal static string start {
            get {
                return ResourceManager.GetString("start", resourceCulture);
            }
        }
        
        internal static string stop {
            get {
                return ResourceManager.GetString("stop", resourceCulture);
            }
        }
        
        internal static string stopPC {
            get {
                return ResourceManager.GetString("stopPC", resourceCulture);
            }
        }
        
        internal static string try_num {
            get {
                return ResourceManager.GetString("try_num", resourceCulture);
            }
        }
        
        internal static string tryfail {
            get {
                return ResourceManager.GetString("tryfail", resourceCulture);
            }
        }
    }
}
