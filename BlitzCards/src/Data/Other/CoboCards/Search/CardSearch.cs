namespace BlitzCards.Data.Other.CoboCards.Search {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute("rsp", Namespace="", IsNullable=false)]
    public class rsp {
        
        private rspCardsetsSet[] cardsetsField;
        
        private string statField;
        
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("set", typeof(rspCardsetsSet), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public rspCardsetsSet[] cardsets {
            get {
                return this.cardsetsField;
            }
            set {
                this.cardsetsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string stat {
            get {
                return this.statField;
            }
            set {
                this.statField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class rspCardsetsSet : Other.CoboCards.SearchObject {
        
        private string cardsField;
        
        private string idField;
        
        private string ownerField;
        
        private string relevanceField;
        
        private string titleField;

        public override string ToString()
        {
 	         return titleField;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string cards {
            get {
                return this.cardsField;
            }
            set {
                this.cardsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string owner {
            get {
                return this.ownerField;
            }
            set {
                this.ownerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string relevance {
            get {
                return this.relevanceField;
            }
            set {
                this.relevanceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string title {
            get {
                return this.titleField;
            }
            set {
                this.titleField = value;
            }
        }
    }
}
