namespace Vector.WinFormsMvvm.Resources {
    using System;
    
    
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um Änderungen hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen dann ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ExceptionTexts {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ExceptionTexts() {
        }
        
        /// <summary>
        ///   Gibt die zwischengespeicherte, von dieser Klasse verwendete ResourceManager-Instanz zurück.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Vector.WinFormsMvvm.Resources.ExceptionTexts", typeof(ExceptionTexts).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Überschreibt die CurrentUICulture-Eigenschaft des current-Threads für alle
        ///   Ressourcenzuordnungssuchvorgänge, die diese stark typisierte Ressourcenklasse verwenden.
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
        ///   Sucht eine lokalisierte Zeichenfolge, die Reference to localized string references multiple localized strings, however the expression only expects one. ähnelt.
        /// </summary>
        internal static string AmbiguousReferenceToLocalizedString {
            get {
                return ResourceManager.GetString("AmbiguousReferenceToLocalizedString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Canceling the measurement file export failed ähnelt.
        /// </summary>
        internal static string CancelOperationFailed {
            get {
                return ResourceManager.GetString("CancelOperationFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Log file reader was unable to read specified log file metadata ähnelt.
        /// </summary>
        internal static string CannotReadMetadata {
            get {
                return ResourceManager.GetString("CannotReadMetadata", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The string(s) from the localized string file that are referenced via this enum value could not be found ähnelt.
        /// </summary>
        internal static string CouldNotDereferenceLocalizedString {
            get {
                return ResourceManager.GetString("CouldNotDereferenceLocalizedString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Unable to import/deserialize channel mapping from the specified file ähnelt.
        /// </summary>
        internal static string CouldNotDeserializeChannelMapping {
            get {
                return ResourceManager.GetString("CouldNotDeserializeChannelMapping", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Could not determine the binding source object from the specified expression expects an expression such as 'x =&gt; someClass.someExplicitInterfaceProperty' (in which 'someClass' is the binding source object) ähnelt.
        /// </summary>
        internal static string CouldNotDetermineBindingSourceObject {
            get {
                return ResourceManager.GetString("CouldNotDetermineBindingSourceObject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Could not determine the binding source object path from the specified expression expects an expression such as 'x =&gt; someClass.someExplicitInterfaceProperty' (in which 'someExplicitInterfaceProperty' is the binding source object path) ähnelt.
        /// </summary>
        internal static string CouldNotDetermineBindingSourceObjectPath {
            get {
                return ResourceManager.GetString("CouldNotDetermineBindingSourceObjectPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The binding target object could not be determined from the specified expression ähnelt.
        /// </summary>
        internal static string CouldNotDetermineBindingTargetObject {
            get {
                return ResourceManager.GetString("CouldNotDetermineBindingTargetObject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The specified unlocalized channel mapping target could not be mapped to a member of the {0} ähnelt.
        /// </summary>
        internal static string CouldNotFindEnumMemberWithTheSpecifiedUnlocalizedMappedString {
            get {
                return ResourceManager.GetString("CouldNotFindEnumMemberWithTheSpecifiedUnlocalizedMappedString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Specified file could not be opened ähnelt.
        /// </summary>
        internal static string CouldNotOpenFile {
            get {
                return ResourceManager.GetString("CouldNotOpenFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die CAN data read failed ähnelt.
        /// </summary>
        internal static string CouldNotReadFromFile {
            get {
                return ResourceManager.GetString("CouldNotReadFromFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Could not resolve one or more objects in the sourcePath ähnelt.
        /// </summary>
        internal static string CouldNotResolveObjectsInPath {
            get {
                return ResourceManager.GetString("CouldNotResolveObjectsInPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Could not resolve source property for binding from provided source expression ähnelt.
        /// </summary>
        internal static string CouldNotResolveSourcePropertyForBinding {
            get {
                return ResourceManager.GetString("CouldNotResolveSourcePropertyForBinding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Could not resolve target property for binding from provided target expression ähnelt.
        /// </summary>
        internal static string CouldNotResolveTargetPropertyForBinding {
            get {
                return ResourceManager.GetString("CouldNotResolveTargetPropertyForBinding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Specified directory does not exist ähnelt.
        /// </summary>
        internal static string DirectoryDoesNotExist {
            get {
                return ResourceManager.GetString("DirectoryDoesNotExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Directory has not been specified ähnelt.
        /// </summary>
        internal static string DirectoryNotSpecified {
            get {
                return ResourceManager.GetString("DirectoryNotSpecified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Provided object type does not match specified DTO type ähnelt.
        /// </summary>
        internal static string DtoIncompatibleType {
            get {
                return ResourceManager.GetString("DtoIncompatibleType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Enum value could not be mapped to a string value contained in the localized string database ähnelt.
        /// </summary>
        internal static string EnumMemberNotMappedToAString {
            get {
                return ResourceManager.GetString("EnumMemberNotMappedToAString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Specified Log File could not be closed ähnelt.
        /// </summary>
        internal static string ErrorClosingSpecifiedLogFile {
            get {
                return ResourceManager.GetString("ErrorClosingSpecifiedLogFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Must be one of: Intermediate, Final ähnelt.
        /// </summary>
        internal static string ErrorParsingChannelMappingExportFormat {
            get {
                return ResourceManager.GetString("ErrorParsingChannelMappingExportFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The given event was not found on the given server object ähnelt.
        /// </summary>
        internal static string EventMissing {
            get {
                return ResourceManager.GetString("EventMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Extension has not been specified ähnelt.
        /// </summary>
        internal static string ExtensionNotSpecified {
            get {
                return ResourceManager.GetString("ExtensionNotSpecified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die File does not exist ähnelt.
        /// </summary>
        internal static string FileDoesNotExist {
            get {
                return ResourceManager.GetString("FileDoesNotExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die File extension not specified ähnelt.
        /// </summary>
        internal static string FileExtensionNotSpecified {
            get {
                return ResourceManager.GetString("FileExtensionNotSpecified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die File name has not been specified ähnelt.
        /// </summary>
        internal static string FileNameNotSpecified {
            get {
                return ResourceManager.GetString("FileNameNotSpecified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The synchronization context needed to run Connection/Read asynchronous CAN or Vector Data interactions on the UI thread was not initialized prior to its use ähnelt.
        /// </summary>
        internal static string InadequateSynchronizationContext {
            get {
                return ResourceManager.GetString("InadequateSynchronizationContext", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Measurement time stamps must be greater or equal to zero and less than or equal to the time of the measurement file end ähnelt.
        /// </summary>
        internal static string InconsistentMeasurementDateTime {
            get {
                return ResourceManager.GetString("InconsistentMeasurementDateTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die End time cannot be smaller than start time ähnelt.
        /// </summary>
        internal static string InconsistentTimeValues {
            get {
                return ResourceManager.GetString("InconsistentTimeValues", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Specified path not recognized as valid binding source or target object path ähnelt.
        /// </summary>
        internal static string InvalidBindingPath {
            get {
                return ResourceManager.GetString("InvalidBindingPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The expression used must be a member access expression, e.g. () =&gt; SomeProperty or () =&gt; obj.SomeOtherClassProperty or () =&gt; obj.SomeOtherClassProperty.SingleMemberOfSubClass ähnelt.
        /// </summary>
        internal static string InvalidExpressionForPropertyName {
            get {
                return ResourceManager.GetString("InvalidExpressionForPropertyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Specified file is not of the expected format ähnelt.
        /// </summary>
        internal static string InvalidFileFormat {
            get {
                return ResourceManager.GetString("InvalidFileFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Specified file handle is not valid ähnelt.
        /// </summary>
        internal static string InvalidFileHandle {
            get {
                return ResourceManager.GetString("InvalidFileHandle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Specified Log File is not valid ähnelt.
        /// </summary>
        internal static string InvalidLogFile {
            get {
                return ResourceManager.GetString("InvalidLogFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Use of non Model-Config offline data source models with the offline config provider is prohibited ähnelt.
        /// </summary>
        internal static string InvalidOfflineConfigModel {
            get {
                return ResourceManager.GetString("InvalidOfflineConfigModel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Specified file or directory name not valid ähnelt.
        /// </summary>
        internal static string InvalidPath {
            get {
                return ResourceManager.GetString("InvalidPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The reference to the localized string does not conform with the format &apos;[languageKey].configKey&apos; ähnelt.
        /// </summary>
        internal static string InvalidReferenceToLocalizedString {
            get {
                return ResourceManager.GetString("InvalidReferenceToLocalizedString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die From the given source expression, an object could not be determined ähnelt.
        /// </summary>
        internal static string InvalidSourceObjectExpression {
            get {
                return ResourceManager.GetString("InvalidSourceObjectExpression", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die From the given target expression, an object could not be determined ähnelt.
        /// </summary>
        internal static string InvalidTargetObjectExpression {
            get {
                return ResourceManager.GetString("InvalidTargetObjectExpression", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die List cannot be empty ähnelt.
        /// </summary>
        internal static string ListCannotBeEmpty {
            get {
                return ResourceManager.GetString("ListCannotBeEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die object does not implement INotifyPropertyChanged ähnelt.
        /// </summary>
        internal static string ModelDoesNotImplementNotifyPropertyChanged {
            get {
                return ResourceManager.GetString("ModelDoesNotImplementNotifyPropertyChanged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die MultiValueConverter did not provide sufficient values ähnelt.
        /// </summary>
        internal static string MultiValueConverterDidNotProvideSufficientValues {
            get {
                return ResourceManager.GetString("MultiValueConverterDidNotProvideSufficientValues", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die No multi-bindings have been specified ähnelt.
        /// </summary>
        internal static string NoMultiBindingSourcesSpecified {
            get {
                return ResourceManager.GetString("NoMultiBindingSourcesSpecified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Specified file has unsupported format ähnelt.
        /// </summary>
        internal static string OfflineSourceHandlerUnsupportedFormat {
            get {
                return ResourceManager.GetString("OfflineSourceHandlerUnsupportedFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Specified file is incompatible with the expected format ähnelt.
        /// </summary>
        internal static string OfflineSourceIncompatible {
            get {
                return ResourceManager.GetString("OfflineSourceIncompatible", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Measurement timestamp must be equal to zero ähnelt.
        /// </summary>
        internal static string OperationNotAllowedForThisMeasurementDateTime {
            get {
                return ResourceManager.GetString("OperationNotAllowedForThisMeasurementDateTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Specified property &apos;{0}&apos; not found in object haystack: {1} ähnelt.
        /// </summary>
        internal static string PropertyNotFound {
            get {
                return ResourceManager.GetString("PropertyNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die No ValueProvider for the specified type has been found. ähnelt.
        /// </summary>
        internal static string ProviderNotFound {
            get {
                return ResourceManager.GetString("ProviderNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Reference dies not point to the expression of the configured type ähnelt.
        /// </summary>
        internal static string ReferenceDoesNotPointToString {
            get {
                return ResourceManager.GetString("ReferenceDoesNotPointToString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die A service of this type has already been initialized ähnelt.
        /// </summary>
        internal static string ServiceAlreadyInitialized {
            get {
                return ResourceManager.GetString("ServiceAlreadyInitialized", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die A valid service must be passed ähnelt.
        /// </summary>
        internal static string ServiceCannotBeNull {
            get {
                return ResourceManager.GetString("ServiceCannotBeNull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Not all services have been initialized. Please initialize a service with ServiceContainer::InitializeMapping() or ::InitializeMappingFromResource() before requesting it. ähnelt.
        /// </summary>
        internal static string ServicesNotInitialized {
            get {
                return ResourceManager.GetString("ServicesNotInitialized", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Source is already being watched ähnelt.
        /// </summary>
        internal static string SourceAlreadyWatched {
            get {
                return ResourceManager.GetString("SourceAlreadyWatched", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The array of source objects should be of the same length as the array of source property names ähnelt.
        /// </summary>
        internal static string SourcePathNotFullyResolved {
            get {
                return ResourceManager.GetString("SourcePathNotFullyResolved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die none of the parameters may be null ähnelt.
        /// </summary>
        internal static string SourcesAndSourcePropertyNamesMayNotBeNull {
            get {
                return ResourceManager.GetString("SourcesAndSourcePropertyNamesMayNotBeNull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Specified file could not be read ähnelt.
        /// </summary>
        internal static string SpecifiedFileCouldNotBeRead {
            get {
                return ResourceManager.GetString("SpecifiedFileCouldNotBeRead", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Specified file could not be written ähnelt.
        /// </summary>
        internal static string SpecifiedFileCouldNotBeWritten {
            get {
                return ResourceManager.GetString("SpecifiedFileCouldNotBeWritten", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Specified file is not of expected format ähnelt.
        /// </summary>
        internal static string SpecifiedFileIsNotOfExpectedFormat {
            get {
                return ResourceManager.GetString("SpecifiedFileIsNotOfExpectedFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Specified type is not an enumeration type ähnelt.
        /// </summary>
        internal static string SpecifiedTypeIsNotEnum {
            get {
                return ResourceManager.GetString("SpecifiedTypeIsNotEnum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Empty or whitespace-only string provided with argument that requires content ähnelt.
        /// </summary>
        internal static string StringCannotBeEmpty {
            get {
                return ResourceManager.GetString("StringCannotBeEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Supported types cannot be null ähnelt.
        /// </summary>
        internal static string SupportedTypesCannotBeNull {
            get {
                return ResourceManager.GetString("SupportedTypesCannotBeNull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Specified file could not be read. ähnelt.
        /// </summary>
        internal static string UnableToGetMetadataFromSpecifiedLogFile {
            get {
                return ResourceManager.GetString("UnableToGetMetadataFromSpecifiedLogFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Specified file could not opened ähnelt.
        /// </summary>
        internal static string UnableToOpenSpecifiedLogFile {
            get {
                return ResourceManager.GetString("UnableToOpenSpecifiedLogFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The library was unable to process the specified file because it does not seem to conform with the expected format ähnelt.
        /// </summary>
        internal static string UnexpectedFileFormat {
            get {
                return ResourceManager.GetString("UnexpectedFileFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The specified source format could not be treated as valid input ähnelt.
        /// </summary>
        internal static string UnexpectedSourceFormat {
            get {
                return ResourceManager.GetString("UnexpectedSourceFormat", resourceCulture);
            }
        }
    }
}
