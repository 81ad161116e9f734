namespace ObriLio {
    using System;
    using Drawing = System.Drawing;
    
    
    /// <summary>
    ///   Une classe de ressource fortement typée destinée, entre autres, à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder.
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet de site Web.
    // Obtention de cette classe
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Retourne l'instance ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ObriLio.Resources", typeof(Resources).Assembly);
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
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée pour l'autorité par défaut.
        /// </summary>
        public static string Api_Authority_Default {
            get {
                return ResourceManager.GetString("Api.Authority_Default", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée pour l'autorité de démo.
        /// </summary>
        public static string Api_Authority_Demo {
            get {
                return ResourceManager.GetString("Api.Authority_Demo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée pour l'autorité de production.
        /// </summary>
        public static string Api_Authority_Production {
            get {
                return ResourceManager.GetString("Api.Authority_Production", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée pour l'autorité de recette.
        /// </summary>
        public static string Api_Authority_Recette {
            get {
                return ResourceManager.GetString("Api.Authority_Recette", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée pour l'autorité sandbox.
        /// </summary>
        public static string Api_Authority_Sandbox {
            get {
                return ResourceManager.GetString("Api.Authority_Sandbox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée pour l'identifiant client de démo.
        /// </summary>
        public static string Api_ClientId_Demo {
            get {
                return ResourceManager.GetString("Api.ClientId_Demo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée pour l'identifiant client de production.
        /// </summary>
        public static string Api_ClientId_Production {
            get {
                return ResourceManager.GetString("Api.ClientId_Production", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée pour l'identifiant client de recette.
        /// </summary>
        public static string Api_ClientId_Recette {
            get {
                return ResourceManager.GetString("Api.ClientId_Recette", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée pour l'identifiant client sandbox.
        /// </summary>
        public static string Api_ClientId_Sandbox {
            get {
                return ResourceManager.GetString("Api.ClientId_Sandbox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à GMA Box.
        /// </summary>
        public static string App_Name {
            get {
                return ResourceManager.GetString("App.Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à gmafoldergreen.
        /// </summary>
        public static string App_Protocol_Url {
            get {
                return ResourceManager.GetString("App.Protocol_Url", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à GMAFolderGreen.
        /// </summary>
        public static string App_Registry_Name {
            get {
                return ResourceManager.GetString("App.Registry_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à GMA Box.
        /// </summary>
        public static string App_Small_Name {
            get {
                return ResourceManager.GetString("App.Small_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Green.
        /// </summary>
        public static string Color_Primary {
            get {
                return ResourceManager.GetString("Color.Primary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Byte[].
        /// </summary>
        public static byte[] Ico_Connected {
            get {
                object obj = ResourceManager.GetObject("Ico.Connected", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Byte[].
        /// </summary>
        public static byte[] Ico_Disconnected {
            get {
                object obj = ResourceManager.GetObject("Ico.Disconnected", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Drawing.Icon.
        /// </summary>
        public static Drawing.Icon Ico_Folder {
            get {
                object obj = ResourceManager.GetObject("Ico.Folder", resourceCulture);
                return ((Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à sig media files dash gma.
        /// </summary>
        public static string Scope {
            get {
                return ResourceManager.GetString("Scope", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Bienvenue à bord ! Choisis un dossier à synchroniser, et entre dans la matrice...
        ///.
        /// </summary>
        public static string welcome {
            get {
                return ResourceManager.GetString("welcome", resourceCulture);
            }
        }
    }
}
