namespace evvaLin.Schemas.Envelope
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.lantatec.si/xsd/signature/2013/10/Envelope.xsd")]
    public partial class DocumentCertificate {
        
        /// <remarks/>
        private string serialField;
        
        /// <remarks/>
        private string issuerField;
        
        /// <remarks/>
        private DocumentCertificateMethod methodField;

        /// <remarks/>
        private bool methodFieldSpecified;
        
        /// <remarks/>
        public string Serial {
            get {
                return this.serialField;
            }
            set {
                this.serialField = value;
            }
        }
        
        /// <remarks/>
        public string Issuer {
            get {
                return this.issuerField;
            }
            set {
                this.issuerField = value;
            }
        }
        
        /// <remarks/>
        public DocumentCertificateMethod Method {
            get {
                return this.methodField;
            }
            set {
                this.methodField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MethodSpecified {
            get {
                return this.methodFieldSpecified;
            }
            set {
                this.methodFieldSpecified = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.lantatec.si/xsd/signature/2013/10/Envelope.xsd")]
    public enum DocumentCertificateMethod {
        
        /// <remarks/>
        M1,
        
        /// <remarks/>
        M2,
    }
}
