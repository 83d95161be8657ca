namespace evvaLin.Schemas.SignReq
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.lantatec.si/xsd/signature/2013/10/SignReq.xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.lantatec.si/xsd/signature/2013/10/SignReq.xsd", IsNullable=false)]
    public partial class Document {
        
        /// <remarks/>
        private int versionField;
        
        /// <remarks/>
        private DocumentFiles2Sign files2SignField;
        
        /// <remarks/>
        private DocumentCookie cookieField;
        
        /// <remarks/>
        private DocumentTransform transformField;
        
        /// <remarks/>
        private DocumentSignature signatureField;
        
        /// <remarks/>
        private DocumentCertificateChangeRequest certificateChangeRequestField;
        
        /// <remarks/>
        private bool silentModeField;
        
        /// <remarks/>
        private bool silentModeFieldSpecified;
        
        /// <remarks/>
        private int minWinVerField;
        
        /// <remarks/>
        private bool minWinVerFieldSpecified;
        
        /// <remarks/>
        private int minUxVerField;
        
        /// <remarks/>
        private bool minUxVerFieldSpecified;
        
        /// <remarks/>
        private int minMacVerField;
        
        /// <remarks/>
        private bool minMacVerFieldSpecified;
        
        /// <remarks/>
        public int Version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
        
        /// <remarks/>
        public DocumentFiles2Sign Files2Sign {
            get {
                return this.files2SignField;
            }
            set {
                this.files2SignField = value;
            }
        }
        
        /// <remarks/>
        public DocumentCookie Cookie {
            get {
                return this.cookieField;
            }
            set {
                this.cookieField = value;
            }
        }
        
        /// <remarks/>
        public DocumentTransform Transform {
            get {
                return this.transformField;
            }
            set {
                this.transformField = value;
            }
        }
        
        /// <remarks/>
        public DocumentSignature Signature {
            get {
                return this.signatureField;
            }
            set {
                this.signatureField = value;
            }
        }
        
        /// <remarks/>
        public DocumentCertificateChangeRequest CertificateChangeRequest {
            get {
                return this.certificateChangeRequestField;
            }
            set {
                this.certificateChangeRequestField = value;
            }
        }
        
        /// <remarks/>
        public bool SilentMode {
            get {
                return this.silentModeField;
            }
            set {
                this.silentModeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SilentModeSpecified {
            get {
                return this.silentModeFieldSpecified;
            }
            set {
                this.silentModeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public int MinWinVer {
            get {
                return this.minWinVerField;
            }
            set {
                this.minWinVerField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MinWinVerSpecified {
            get {
                return this.minWinVerFieldSpecified;
            }
            set {
                this.minWinVerFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public int MinUxVer {
            get {
                return this.minUxVerField;
            }
            set {
                this.minUxVerField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MinUxVerSpecified {
            get {
                return this.minUxVerFieldSpecified;
            }
            set {
                this.minUxVerFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public int MinMacVer {
            get {
                return this.minMacVerField;
            }
            set {
                this.minMacVerField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MinMacVerSpecified {
            get {
                return this.minMacVerFieldSpecified;
            }
            set {
                this.minMacVerFieldSpecified = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.lantatec.si/xsd/signature/2013/10/SignReq.xsd")]
    public partial class DocumentFiles2Sign {
        
        /// <remarks/>
        private DocumentFiles2SignFiles[] filesField;

        /// <remarks/>
        private bool useCertInEnvelope4AccessField;
        
        /// <remarks/>
        private bool useCertInEnvelope4AccessFieldSpecified;
        
        /// <remarks/>
        private DocumentFiles2SignDocumentType documentTypeField;

        /// <remarks/>
        private bool documentTypeFieldSpecified;
        
        /// <remarks/>
        public bool UseCertInEnvelope4Access {
            get {
                return this.useCertInEnvelope4AccessField;
            }
            set {
                this.useCertInEnvelope4AccessField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UseCertInEnvelope4AccessSpecified {
            get {
                return this.useCertInEnvelope4AccessFieldSpecified;
            }
            set {
                this.useCertInEnvelope4AccessFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Files")]
        public DocumentFiles2SignFiles[] Files {
            get {
                return this.filesField;
            }
            set {
                this.filesField = value;
            }
        }
        
        /// <remarks/>
        public DocumentFiles2SignDocumentType DocumentType {
            get {
                return this.documentTypeField;
            }
            set {
                this.documentTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DocumentTypeSpecified {
            get {
                return this.documentTypeFieldSpecified;
            }
            set {
                this.documentTypeFieldSpecified = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.lantatec.si/xsd/signature/2013/10/SignReq.xsd")]
    public partial class DocumentFiles2SignFiles {
        
        /// <remarks/>
        private string downloadURLField;
        
        /// <remarks/>
        private string uploadURLField;
        
        /// <remarks/>
        public string DownloadURL {
            get {
                return this.downloadURLField;
            }
            set {
                this.downloadURLField = value;
            }
        }
        
        /// <remarks/>
        public string UploadURL {
            get {
                return this.uploadURLField;
            }
            set {
                this.uploadURLField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.lantatec.si/xsd/signature/2013/10/SignReq.xsd")]
    public enum DocumentFiles2SignDocumentType {
        
        /// <remarks/>
        XML,
        
        /// <remarks/>
        PDF,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.lantatec.si/xsd/signature/2013/10/SignReq.xsd")]
    public partial class DocumentCookie {
        
        /// <remarks/>
        private string nameField;
        
        /// <remarks/>
        private string valueField;
        
        /// <remarks/>
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.lantatec.si/xsd/signature/2013/10/SignReq.xsd")]
    public partial class DocumentTransform {
        
        /// <remarks/>
        private bool enableField;
        
        /// <remarks/>
        private bool useCertInEnvelope4AccessField;
        
        /// <remarks/>
        private bool useCertInEnvelope4AccessFieldSpecified;
        
        /// <remarks/>
        private string useGenericVisualizationFromURLField;
        
        /// <remarks/>
        public bool Enable {
            get {
                return this.enableField;
            }
            set {
                this.enableField = value;
            }
        }
        
        /// <remarks/>
        public bool UseCertInEnvelope4Access {
            get {
                return this.useCertInEnvelope4AccessField;
            }
            set {
                this.useCertInEnvelope4AccessField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UseCertInEnvelope4AccessSpecified {
            get {
                return this.useCertInEnvelope4AccessFieldSpecified;
            }
            set {
                this.useCertInEnvelope4AccessFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string UseGenericVisualizationFromURL {
            get {
                return this.useGenericVisualizationFromURLField;
            }
            set {
                this.useGenericVisualizationFromURLField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.lantatec.si/xsd/signature/2013/10/SignReq.xsd")]
    public partial class DocumentSignature {
        
        /// <remarks/>
        private DocumentSignatureCertificateSearchOption certificateSearchOptionField;
        
        /// <remarks/>
        private DocumentSignatureSignatureType signatureTypeField;
        
        /// <remarks/>
        private DocumentSignatureDetachedSignature detachedSignatureField;
        
        /// <remarks/>
        private string signatureMethodField;
        
        /// <remarks/>
        private string digestMethodField;
        
        /// <remarks/>
        private bool includeCertPublicKeyField;
        
        /// <remarks/>
        private bool includeCertPublicKeyFieldSpecified;
        
        /// <remarks/>
        public DocumentSignatureCertificateSearchOption CertificateSearchOption {
            get {
                return this.certificateSearchOptionField;
            }
            set {
                this.certificateSearchOptionField = value;
            }
        }
        
        /// <remarks/>
        public DocumentSignatureSignatureType SignatureType {
            get {
                return this.signatureTypeField;
            }
            set {
                this.signatureTypeField = value;
            }
        }
        
        /// <remarks/>
        public DocumentSignatureDetachedSignature DetachedSignature {
            get {
                return this.detachedSignatureField;
            }
            set {
                this.detachedSignatureField = value;
            }
        }
        
        /// <remarks/>
        public string SignatureMethod {
            get {
                return this.signatureMethodField;
            }
            set {
                this.signatureMethodField = value;
            }
        }
        
        /// <remarks/>
        public string DigestMethod {
            get {
                return this.digestMethodField;
            }
            set {
                this.digestMethodField = value;
            }
        }
        
        /// <remarks/>
        public bool IncludeCertPublicKey {
            get {
                return this.includeCertPublicKeyField;
            }
            set {
                this.includeCertPublicKeyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IncludeCertPublicKeySpecified {
            get {
                return this.includeCertPublicKeyFieldSpecified;
            }
            set {
                this.includeCertPublicKeyFieldSpecified = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.lantatec.si/xsd/signature/2013/10/SignReq.xsd")]
    public enum DocumentSignatureCertificateSearchOption {
        
        /// <remarks/>
        UseCertInEnvelope,
        
        /// <remarks/>
        SelectFromDialog,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.lantatec.si/xsd/signature/2013/10/SignReq.xsd")]
    public enum DocumentSignatureSignatureType {
        
        /// <remarks/>
        Enveloped,
        
        /// <remarks/>
        Detached,
        
        /// <remarks/>
        ESlogXAdES,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.lantatec.si/xsd/signature/2013/10/SignReq.xsd")]
    public partial class DocumentSignatureDetachedSignature {
        
        /// <remarks/>
        private string appendSignature2NodeNameField;
        
        /// <remarks/>
        private string appendSignature2NodeNamespaceField;
        
        /// <remarks/>
        private DocumentSignatureDetachedSignatureReferences[] referencesField;
        
        /// <remarks/>
        public string AppendSignature2NodeName {
            get {
                return this.appendSignature2NodeNameField;
            }
            set {
                this.appendSignature2NodeNameField = value;
            }
        }
        
        /// <remarks/>
        public string AppendSignature2NodeNamespace {
            get {
                return this.appendSignature2NodeNamespaceField;
            }
            set {
                this.appendSignature2NodeNamespaceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("References")]
        public DocumentSignatureDetachedSignatureReferences[] References {
            get {
                return this.referencesField;
            }
            set {
                this.referencesField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.lantatec.si/xsd/signature/2013/10/SignReq.xsd")]
    public partial class DocumentSignatureDetachedSignatureReferences {
        
        /// <remarks/>
        private string referenceField;
        
        /// <remarks/>
        public string Reference {
            get {
                return this.referenceField;
            }
            set {
                this.referenceField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.lantatec.si/xsd/signature/2013/10/SignReq.xsd")]
    public partial class DocumentCertificateChangeRequest {
        
        /// <remarks/>
        private string namespaceField;
        
        /// <remarks/>
        private string serialStrNodeField;
        
        /// <remarks/>
        private string issuerStrNodeField;
        
        /// <remarks/>
        private string subjectStrNodeField;
        
        /// <remarks/>
        private string nameStrNodeField;
        
        /// <remarks/>
        private string validFromDateNodeField;
        
        /// <remarks/>
        private string validToDateNodeField;
        
        /// <remarks/>
        private string publicKeyBase64StrNodeField;
        
        /// <remarks/>
        public string Namespace {
            get {
                return this.namespaceField;
            }
            set {
                this.namespaceField = value;
            }
        }
        
        /// <remarks/>
        public string SerialStrNode {
            get {
                return this.serialStrNodeField;
            }
            set {
                this.serialStrNodeField = value;
            }
        }
        
        /// <remarks/>
        public string IssuerStrNode {
            get {
                return this.issuerStrNodeField;
            }
            set {
                this.issuerStrNodeField = value;
            }
        }
        
        /// <remarks/>
        public string SubjectStrNode {
            get {
                return this.subjectStrNodeField;
            }
            set {
                this.subjectStrNodeField = value;
            }
        }
        
        /// <remarks/>
        public string NameStrNode {
            get {
                return this.nameStrNodeField;
            }
            set {
                this.nameStrNodeField = value;
            }
        }
        
        /// <remarks/>
        public string ValidFromDateNode {
            get {
                return this.validFromDateNodeField;
            }
            set {
                this.validFromDateNodeField = value;
            }
        }
        
        /// <remarks/>
        public string ValidToDateNode {
            get {
                return this.validToDateNodeField;
            }
            set {
                this.validToDateNodeField = value;
            }
        }
        
        /// <remarks/>
        public string PublicKeyBase64StrNode {
            get {
                return this.publicKeyBase64StrNodeField;
            }
            set {
                this.publicKeyBase64StrNodeField = value;
            }
        }
    }
}
