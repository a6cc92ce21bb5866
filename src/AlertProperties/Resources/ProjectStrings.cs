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
    internal class ProjectStrings {
        
        /// <summary>
        /// Created on first use of ResourceManager and then reused for every lookup in this class.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Stays null until Culture is set; a null culture makes each lookup use the current
        /// thread's CurrentUICulture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ProjectStrings() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, используемый этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // This check is not locked, so two threads can each build a manager at first use;
                // the last one assigned is kept, and both give the same lookups.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must match the namespace and file name of the embedded
                    // .resources; if they differ, every getter below throws
                    // MissingManifestResourceException.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Quest.DBAdmin.MsSql.SqlNsJM.UI.AlertProperties.Resources.ProjectStrings", typeof(ProjectStrings).Assembly);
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
            // Applies to every later lookup through this class, not just lookups on the setting
            // thread.
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на &lt;Все базы данных&gt;.
        /// </summary>
        internal static string AllDatabases {
            get {
                // GetString returns null when the key is missing from both the requested culture
                // and the neutral resources, so callers may get null instead of text.
                return ResourceManager.GetString("AllDatabases", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Создать задание....
        /// </summary>
        internal static string btnNewJob {
            get {
                return ResourceManager.GetString("btnNewJob", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Создать оператора....
        /// </summary>
        internal static string btnNewOperator {
            get {
                return ResourceManager.GetString("btnNewOperator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на _Сброс.
        /// </summary>
        internal static string btnResetCounter {
            get {
                return ResourceManager.GetString("btnResetCounter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Просмотр задания....
        /// </summary>
        internal static string btnViewJob {
            get {
                return ResourceManager.GetString("btnViewJob", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Просмотр данных оператора....
        /// </summary>
        internal static string btnViewOperator {
            get {
                return ResourceManager.GetString("btnViewOperator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Включено.
        /// </summary>
        internal static string cbEnabled {
            get {
                return ResourceManager.GetString("cbEnabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Номер ошибки.
        /// </summary>
        internal static string cbErrorNumber {
            get {
                return ResourceManager.GetString("cbErrorNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Текст сообщения содержит.
        /// </summary>
        internal static string cbMessageContains {
            get {
                return ResourceManager.GetString("cbMessageContains", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Важность.
        /// </summary>
        internal static string cbSeverity {
            get {
                return ResourceManager.GetString("cbSeverity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Значение нового оповещения.
        /// </summary>
        internal static string cbValueNewAlert {
            get {
                return ResourceManager.GetString("cbValueNewAlert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Предупредить операторов по E-mail.
        /// </summary>
        internal static string checkAlertInEMail {
            get {
                return ResourceManager.GetString("checkAlertInEMail", resourceCulture);
            }
        }
        
        /// <summary>
        /// Same lookup pattern as the other keys; the value comes only from the .resx entry with
        /// this name.
        /// </summary>
        internal static string checkAlertInNet {
            get {
                return ResourceManager.GetString("checkAlertInNet", resourceCulture);
            }
        }
        
        /// <summary>
        /// Same lookup pattern as the other keys; the value comes only from the .resx entry with
        /// this name.
        /// </summary>
        internal static string checkAlertInPager {
            get {
                return ResourceManager.GetString("checkAlertInPager", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Выполнить задание.
        /// </summary>
        internal static string checkExecuteJob {
            get {
                return ResourceManager.GetString("checkExecuteJob", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Предупреждение ожидания уведомления о доставке оповещения  (в минутах).
        /// </summary>
        internal static string checkNotifyOperators {
            get {
                return ResourceManager.GetString("checkNotifyOperators", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на выше.
        /// </summary>
        internal static string comboPerformanceAbove {
            get {
                return ResourceManager.GetString("comboPerformanceAbove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на ниже.
        /// </summary>
        internal static string comboPerformanceBelow {
            get {
                return ResourceManager.GetString("comboPerformanceBelow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на равно.
        /// </summary>
        internal static string comboPerformanceEqual {
            get {
                return ResourceManager.GetString("comboPerformanceEqual", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Укажите имя..
        /// </summary>
        internal static string EnterName {
            get {
                return ResourceManager.GetString("EnterName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на В журнал ошибок SQL Server будет помещаться не сообщение-источник ошибки, а другое сообщение, определяемое опцией &quot;Текст сообщения&quot;.
        /// </summary>
        internal static string ErrorMessageIsNotLogged {
            get {
                return ResourceManager.GetString("ErrorMessageIsNotLogged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Номер ошибки не определен..
        /// </summary>
        internal static string ErrorNumberNotSpecified {
            get {
                return ResourceManager.GetString("ErrorNumberNotSpecified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Просмотр оповещения : {0}.
        /// </summary>
        internal static string frmCaptionExistingAlert {
            // The text holds a {0} placeholder, so it has to go through string.Format with one
            // argument.
            get {
                return ResourceManager.GetString("frmCaptionExistingAlert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Новое оповещение.
        /// </summary>
        internal static string frmCaptionNewAlert {
            get {
                return ResourceManager.GetString("frmCaptionNewAlert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Сервер: {0}.
        /// </summary>
        internal static string frmCaptionServer {
            // The text holds a {0} placeholder, so it has to go through string.Format with one
            // argument.
            get {
                return ResourceManager.GetString("frmCaptionServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Дополнительное уведомление.
        /// </summary>
        internal static string gbAdditionalNotification {
            get {
                return ResourceManager.GetString("gbAdditionalNotification", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Повтор ответа.
        /// </summary>
        internal static string gbDelayBetweenResponces {
            get {
                return ResourceManager.GetString("gbDelayBetweenResponces", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Включить  сообщение(я) из .
        /// </summary>
        internal static string gbIncludeAlertIn {
            get {
                return ResourceManager.GetString("gbIncludeAlertIn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Условия.
        /// </summary>
        internal static string lblAlert {
            get {
                return ResourceManager.GetString("lblAlert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на История оповещения.
        /// </summary>
        internal static string lblAlertHistory {
            get {
                return ResourceManager.GetString("lblAlertHistory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Оповещение, если.
        /// </summary>
        internal static string lblAlertIf {
            get {
                return ResourceManager.GetString("lblAlertIf", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Счетчик:.
        /// </summary>
        internal static string lblCounter {
            get {
                return ResourceManager.GetString("lblCounter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на База данных:.
        /// </summary>
        internal static string lblDatabaseName {
            get {
                return ResourceManager.GetString("lblDatabaseName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Дата последней тревоги:.
        /// </summary>
        internal static string lblDateOfLastAlert {
            get {
                return ResourceManager.GetString("lblDateOfLastAlert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Дата последнего отклика:.
        /// </summary>
        internal static string lblDateOfLastResponse {
            get {
                return ResourceManager.GetString("lblDateOfLastResponse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Задержка.
        /// </summary>
        internal static string lblDelay {
            get {
                return ResourceManager.GetString("lblDelay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Описание:.
        /// </summary>
        internal static string lblDescription {
            get {
                return ResourceManager.GetString("lblDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Экземпляр:.
        /// </summary>
        internal static string lblInstance {
            get {
                return ResourceManager.GetString("lblInstance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Текст сообщения.
        /// </summary>
        internal static string lblMessageText {
            get {
                return ResourceManager.GetString("lblMessageText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на минут.
        /// </summary>
        internal static string lblMinutes {
            get {
                return ResourceManager.GetString("lblMinutes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Имя:.
        /// </summary>
        internal static string lblName {
            get {
                return ResourceManager.GetString("lblName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Пространство имен:.
        /// </summary>
        internal static string lblNamespace {
            get {
                return ResourceManager.GetString("lblNamespace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Число возникновений:.
        /// </summary>
        internal static string lblNumberOfOccurrences {
            get {
                return ResourceManager.GetString("lblNumberOfOccurrences", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Объект:.
        /// </summary>
        internal static string lblObject {
            get {
                return ResourceManager.GetString("lblObject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Уведомить операторов.
        /// </summary>
        internal static string lblOperatorList {
            get {
                return ResourceManager.GetString("lblOperatorList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Условие производительности.
        /// </summary>
        internal static string lblPerformanceCondition {
            get {
                return ResourceManager.GetString("lblPerformanceCondition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Запрос WQL:.
        /// </summary>
        internal static string lblQuery {
            get {
                return ResourceManager.GetString("lblQuery", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Условие:.
        /// </summary>
        internal static string lblRaiseCond {
            get {
                return ResourceManager.GetString("lblRaiseCond", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на секунд.
        /// </summary>
        internal static string lblSeconds {
            get {
                return ResourceManager.GetString("lblSeconds", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Выбрать стандартный запрос WQL.
        /// </summary>
        internal static string lblSelectPredefinedQuery {
            get {
                return ResourceManager.GetString("lblSelectPredefinedQuery", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Тип оповещения.
        /// </summary>
        internal static string lblType {
            get {
                return ResourceManager.GetString("lblType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Значение.
        /// </summary>
        internal static string lblValue {
            get {
                return ResourceManager.GetString("lblValue", resourceCulture);
            }
        }
        
        /// <summary>
        /// Same lookup pattern as the other keys; the value comes only from the .resx entry with
        /// this name.
        /// </summary>
        internal static string lblWMI {
            get {
                return ResourceManager.GetString("lblWMI", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Ни одного сообшения.
        /// </summary>
        internal static string NeverOccured {
            get {
                return ResourceManager.GetString("NeverOccured", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Нет.
        /// </summary>
        internal static string NeverResponded {
            get {
                return ResourceManager.GetString("NeverResponded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Значение производительности не определено..
        /// </summary>
        internal static string PerfomanceValueNotSpecified {
            get {
                return ResourceManager.GetString("PerfomanceValueNotSpecified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Сохранить изменения?.
        /// </summary>
        internal static string QuestionSaveAlert {
            get {
                return ResourceManager.GetString("QuestionSaveAlert", resourceCulture);
            }
        }
        
        /// <summary>
        /// Same lookup pattern as the other keys; the value comes only from the .resx entry with
        /// this name.
        /// </summary>
        internal static string Since {
            get {
                return ResourceManager.GetString("Since", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Основная информация.
        /// </summary>
        internal static string TabGeneral {
            get {
                return ResourceManager.GetString("TabGeneral", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на История.
        /// </summary>
        internal static string TabHistory {
            get {
                return ResourceManager.GetString("TabHistory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Опции.
        /// </summary>
        internal static string TabOptions {
            get {
                return ResourceManager.GetString("TabOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Ответ.
        /// </summary>
        internal static string TabResponse {
            get {
                return ResourceManager.GetString("TabResponse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Тревога SQL Server.
        /// </summary>
        internal static string typeEvent {
            get {
                return ResourceManager.GetString("typeEvent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Тревога производительности SQL Server.
        /// </summary>
        internal static string typePerformance {
            get {
                return ResourceManager.GetString("typePerformance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на WMI Event Alert.
        /// </summary>
        internal static string typeWMI {
            get {
                return ResourceManager.GetString("typeWMI", resourceCulture);
            }
        }
        
        /// <summary>
        /// Goes with UnresolvedAlert2 and UnresolvedAlert3; those two take one and two format
        /// arguments.
        /// </summary>
        internal static string UnresolvedAlert {
            get {
                return ResourceManager.GetString("UnresolvedAlert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Нет (Время последней перезагрузки {0}).
        /// </summary>
        internal static string UnresolvedAlert2 {
            // The text holds one placeholder, {0}, so string.Format needs exactly one argument.
            get {
                return ResourceManager.GetString("UnresolvedAlert2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Нет (Время последней перезагрузки {0}, время последнего отклика {1}).
        /// </summary>
        internal static string UnresolvedAlert3 {
            // The text holds two placeholders, {0} and {1}; passing fewer than two arguments to
            // string.Format throws FormatException.
            get {
                return ResourceManager.GetString("UnresolvedAlert3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Эл. почта:.
        /// </summary>
        internal static string viewOperEMail {
            get {
                return ResourceManager.GetString("viewOperEMail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Имя оператора:.
        /// </summary>
        internal static string viewOperName {
            get {
                return ResourceManager.GetString("viewOperName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Net send (net send):.
        /// </summary>
        internal static string viewOperNet {
            get {
                return ResourceManager.GetString("viewOperNet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Пейджер:.
        /// </summary>
        internal static string viewOperPager {
            get {
                return ResourceManager.GetString("viewOperPager", resourceCulture);
            }
        }
    }
}
