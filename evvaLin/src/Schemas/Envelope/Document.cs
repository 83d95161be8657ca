namespace evvaLin.Schemas.Envelope
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.lantatec.si/xsd/signature/2013/10/Envelope.xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.lantatec.si/xsd/signature/2013/10/Envelope.xsd", IsNullable=false)]
    public partial class Document {
        
        /// <remarks/>
        private bool encryptedField;
        
        /// <remarks/>
        public bool Encrypted {
            get {
                return this.encryptedField;
            }
            set {
                this.encryptedField = value;
            }
        }
        
        /// <remarks/>
        private DocumentCertificate certificateField;
        
        /// <remarks/>
        public DocumentCertificate Certificate {
            get {
                return this.certificateField;
            }
            set {
                this.certificateField = value;
            }
        }
        
        /// <remarks/>
        private byte[] contentField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] Content {
            get {
                return this.contentField;
            }
            set {
                this.contentField = value;
            }
        }
    }
}
