namespace TelsaLor.Client.BusinessLayer.Properties {
    using System;
    
    
    /// <summary>
    ///   Uma classe de recurso de tipagem forte, para pesquisar cadeias de caracteres localizadas etc.
    /// </summary>
    // Essa classe foi gerada automaticamente pela classe StronglyTypedResourceBuilder
    // através de uma ferramenta como ResGen ou Visual Studio.
    // Para adicionar ou remover um associado, edite o arquivo .ResX e execute ResGen novamente
    // com a opção /str ou recrie o projeto do VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Retorna a instância desse ResourceManager em cache usada por esta classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TelsaLor.Client.BusinessLayer.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Substitui a propriedade CurrentUICulture do thread atual para todas as
        ///   pesquisas de recursos que usam essa classe de recurso de tipagem forte.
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
        ///   Procura uma string localizada semelhante a Articles.
        /// </summary>
        public static string Articles {
            get {
                return ResourceManager.GetString("Articles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma string localizada semelhante a Attribute.
        /// </summary>
        public static string Attribute {
            get {
                return ResourceManager.GetString("Attribute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma string localizada semelhante a Attributes.
        /// </summary>
        public static string Attributes {
            get {
                return ResourceManager.GetString("Attributes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma string localizada semelhante a The CAD File cannot be found. The DXF file must be in the same directory and with the same name of the DXG file..
        /// </summary>
        public static string CADFileNotFound {
            get {
                return ResourceManager.GetString("CADFileNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma string localizada semelhante a There is already a configuration with the same filters: {0}. Please, enter with different configurations..
        /// </summary>
        public static string DuplicatedConfigurationException {
            get {
                return ResourceManager.GetString("DuplicatedConfigurationException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma string localizada semelhante a There is a configuration with the same name in the layer: {0}. Please, enter with different names..
        /// </summary>
        public static string DuplicatedNameConfigurationException {
            get {
                return ResourceManager.GetString("DuplicatedNameConfigurationException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma string localizada semelhante a There is some duplicated configuration in the selection: {0}. Please, choose objects with different configurations..
        /// </summary>
        public static string DuplicatedsConfigurationException {
            get {
                return ResourceManager.GetString("DuplicatedsConfigurationException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma string localizada semelhante a A budget already exists and may be degenerated if another file is loaded. Please, consider to copy all the budget to another file..
        /// </summary>
        public static string ExceptionTelsaLorExists {
            get {
                return ResourceManager.GetString("ExceptionTelsaLorExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma string localizada semelhante a TelsaLor could not delete the TelsaLor file. This file may be in use by another application, please, close all applications and try again..
        /// </summary>
        public static string ExceptionDeleteTelsaLorFile {
            get {
                return ResourceManager.GetString("ExceptionDeleteTelsaLorFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma string localizada semelhante a This file is not supported..
        /// </summary>
        public static string ExceptionFileNotSupported {
            get {
                return ResourceManager.GetString("ExceptionFileNotSupported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma string localizada semelhante a Families.
        /// </summary>
        public static string Families {
            get {
                return ResourceManager.GetString("Families", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma string localizada semelhante a The line name cannot contain some characters (\, @, $, %).
        /// </summary>
        public static string InvalidCharactersLineName {
            get {
                return ResourceManager.GetString("InvalidCharactersLineName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma string localizada semelhante a At least one configuration is invalid. The {0} "{1}" must be "{2}", as in the configuration {3}..
        /// </summary>
        public static string InvalidConfigurationException {
            get {
                return ResourceManager.GetString("InvalidConfigurationException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma string localizada semelhante a Line description must be greater than 3 characters.
        /// </summary>
        public static string InvalidLineDescription {
            get {
                return ResourceManager.GetString("InvalidLineDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma string localizada semelhante a Line name must be greater than 5 characters.
        /// </summary>
        public static string InvalidLineName {
            get {
                return ResourceManager.GetString("InvalidLineName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma string localizada semelhante a This OS version is not allowed..
        /// </summary>
        public static string InvalidOSVersionException {
            get {
                return ResourceManager.GetString("InvalidOSVersionException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma string localizada semelhante a Invalid scale value.
        /// </summary>
        public static string InvalidScale {
            get {
                return ResourceManager.GetString("InvalidScale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma string localizada semelhante a The line height must be greater than zero..
        /// </summary>
        public static string InvalidZAxis {
            get {
                return ResourceManager.GetString("InvalidZAxis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma string localizada semelhante a Invalid article code in the configuration {0}..
        /// </summary>
        public static string LayerCopyInvalidArticleCode {
            get {
                return ResourceManager.GetString("LayerCopyInvalidArticleCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma string localizada semelhante a Invalid chapter number {0} in the configuration {1}..
        /// </summary>
        public static string LayerCopyInvalidChapterNumber {
            get {
                return ResourceManager.GetString("LayerCopyInvalidChapterNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma string localizada semelhante a New Family.
        /// </summary>
        public static string NewFamily {
            get {
                return ResourceManager.GetString("NewFamily", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma string localizada semelhante a There are some families that cannot be removed, because there are articles which use them. Please, remove these articles first!
        ///
        ///Articles: {0}.
        /// </summary>
        public static string NotPossibleToRemoveArticles {
            get {
                return ResourceManager.GetString("NotPossibleToRemoveArticles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma string localizada semelhante a There are some families that cannot be removed, because there are child families. Please, remove these families first!
        ///
        ///Child families: {0}.
        /// </summary>
        public static string NotPossibleToRemoveChilds {
            get {
                return ResourceManager.GetString("NotPossibleToRemoveChilds", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma string localizada semelhante a There are some configurations that cannot be removed, because there are objects which use them. Please, remove these objects first!
        ///
        ///Invalid objects: {0}.
        /// </summary>
        public static string NotPossibleToRemoveObjects {
            get {
                return ResourceManager.GetString("NotPossibleToRemoveObjects", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma string localizada semelhante a Nothing to update..
        /// </summary>
        public static string NotUpdatedException {
            get {
                return ResourceManager.GetString("NotUpdatedException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma string localizada semelhante a Properties.
        /// </summary>
        public static string Properties {
            get {
                return ResourceManager.GetString("Properties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma string localizada semelhante a Property.
        /// </summary>
        public static string Property {
            get {
                return ResourceManager.GetString("Property", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma string localizada semelhante a Structure.
        /// </summary>
        public static string Structure {
            get {
                return ResourceManager.GetString("Structure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma string localizada semelhante a Variables.
        /// </summary>
        public static string Variables {
            get {
                return ResourceManager.GetString("Variables", resourceCulture);
            }
        }
    }
}
