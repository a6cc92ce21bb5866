namespace Quest.DBAdmin.MsSql.SqlNsJM.UI.AlertProperties.Resources {
    /// <summary>
    ///   Класс ресурсов со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class ProjectStringsLog {
        
        /// <summary>
        /// This field is separate from the one in ProjectStrings, so each class builds and keeps
        /// its own manager.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Stays null until Culture is set; a null culture makes each lookup use the current
        /// thread's CurrentUICulture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ProjectStringsLog() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, используемый этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must match the embedded ProjectStringsLog resources, otherwise
                    // every getter throws MissingManifestResourceException.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Quest.DBAdmin.MsSql.SqlNsJM.UI.AlertProperties.Resources.ProjectStringsLog", typeof(ProjectStringsLog).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурсов со строгой типизацией.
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
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Сохранение изменений.
        /// </summary>
        internal static string ApplyChanges {
            get {
                // GetString returns null when the key is missing from both the requested culture
                // and the neutral resources.
                return ResourceManager.GetString("ApplyChanges", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Нажата кнопка ОК.
        /// </summary>
        internal static string ButtonOKclick {
            get {
                return ResourceManager.GetString("ButtonOKclick", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Скрипт генерируется.
        /// </summary>
        internal static string GeneratingScript {
            get {
                return ResourceManager.GetString("GeneratingScript", resourceCulture);
            }
        }
        
        /// <summary>
        /// Same lookup pattern as the other keys; the value comes only from the .resx entry with
        /// this name.
        /// </summary>
        internal static string JobNameSetButNotExistedInCollection {
            get {
                return ResourceManager.GetString("JobNameSetButNotExistedInCollection", resourceCulture);
            }
        }
        
        /// <summary>
        /// Same lookup pattern as the other keys; the value comes only from the .resx entry with
        /// this name.
        /// </summary>
        internal static string LoadingAlert {
            get {
                return ResourceManager.GetString("LoadingAlert", resourceCulture);
            }
        }
        
        /// <summary>
        /// Same lookup pattern as the other keys; the value comes only from the .resx entry with
        /// this name.
        /// </summary>
        internal static string MyInit {
            get {
                return ResourceManager.GetString("MyInit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Изменение отсутствует.
        /// </summary>
        internal static string NoChangesMade {
            get {
                return ResourceManager.GetString("NoChangesMade", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Обновление.
        /// </summary>
        internal static string RefreshingAlert {
            get {
                return ResourceManager.GetString("RefreshingAlert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Установить No.
        /// </summary>
        internal static string SelectedNo {
            get {
                return ResourceManager.GetString("SelectedNo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Установить Yes.
        /// </summary>
        internal static string SelectedYes {
            get {
                return ResourceManager.GetString("SelectedYes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Установка состояния.
        /// </summary>
        internal static string SettingState {
            get {
                return ResourceManager.GetString("SettingState", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Неизвестная область.
        /// </summary>
        internal static string UnknownPanelIndex {
            get {
                return ResourceManager.GetString("UnknownPanelIndex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Обновление свойств.
        /// </summary>
        internal static string UpdatingProperties {
            get {
                return ResourceManager.GetString("UpdatingProperties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Пользователь отменил подключение.
        /// </summary>
        internal static string UserAbortedReconnection {
            get {
                return ResourceManager.GetString("UserAbortedReconnection", resourceCulture);
            }
        }
    }
}
