namespace Elsalix.PowerView.Instrument.Instruments.PowerPA.Intermediate {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class Phase {
        
        private string ulField;
        
        private string tHD_UField;
        
        private string tHD_U_PRField;
        
        private string cF_UField;
        
        private string pEAK_UField;
        
        private string mAX12_UField;
        
        private string mIN12_UField;
        
        private string pHASE_UField;
        
        private string ilField;
        
        private string tHD_IField;
        
        private string tHD_I_PRField;
        
        private string cF_IField;
        
        private string pEAK_IField;
        
        private string mAX12_IField;
        
        private string mIN12_IField;
        
        private string pHASE_IField;
        
        private string fField;
        
        private v[] sCOPE_UField;
        
        private v[] sCOPE_IField;
        
        private L1POWER_ENERGY[] pOWER_ENERGYField;
        
        private L1POWER_ENERGY_CURRENT[] pOWER_ENERGY_CURRENTField;
        
        private L1POWER_ENERGY_LAST[] pOWER_ENERGY_LASTField;
        
        private v[] hARM_UField;
        
        private v[] hARM_IField;
        
        private v[] iNETER_HARM_UField;
        
        private v[] iNTER_HARM_IField;
        
        private L1FLICKER[] fLICKERField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string UL {
            get {
                return this.ulField;
            }
            set {
                this.ulField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string THD_U {
            get {
                return this.tHD_UField;
            }
            set {
                this.tHD_UField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string THD_U_PR {
            get {
                return this.tHD_U_PRField;
            }
            set {
                this.tHD_U_PRField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CF_U {
            get {
                return this.cF_UField;
            }
            set {
                this.cF_UField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PEAK_U {
            get {
                return this.pEAK_UField;
            }
            set {
                this.pEAK_UField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string MAX12_U {
            get {
                return this.mAX12_UField;
            }
            set {
                this.mAX12_UField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string MIN12_U {
            get {
                return this.mIN12_UField;
            }
            set {
                this.mIN12_UField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PHASE_U {
            get {
                return this.pHASE_UField;
            }
            set {
                this.pHASE_UField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IL {
            get {
                return this.ilField;
            }
            set {
                this.ilField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string THD_I {
            get {
                return this.tHD_IField;
            }
            set {
                this.tHD_IField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string THD_I_PR {
            get {
                return this.tHD_I_PRField;
            }
            set {
                this.tHD_I_PRField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CF_I {
            get {
                return this.cF_IField;
            }
            set {
                this.cF_IField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PEAK_I {
            get {
                return this.pEAK_IField;
            }
            set {
                this.pEAK_IField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string MAX12_I {
            get {
                return this.mAX12_IField;
            }
            set {
                this.mAX12_IField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string MIN12_I {
            get {
                return this.mIN12_IField;
            }
            set {
                this.mIN12_IField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PHASE_I {
            get {
                return this.pHASE_IField;
            }
            set {
                this.pHASE_IField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string f {
            get {
                return this.fField;
            }
            set {
                this.fField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("v", typeof(v))]
        public v[] SCOPE_U {
            get {
                return this.sCOPE_UField;
            }
            set {
                this.sCOPE_UField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("v", typeof(v))]
        public v[] SCOPE_I {
            get {
                return this.sCOPE_IField;
            }
            set {
                this.sCOPE_IField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("POWER_ENERGY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public L1POWER_ENERGY[] POWER_ENERGY {
            get {
                return this.pOWER_ENERGYField;
            }
            set {
                this.pOWER_ENERGYField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("POWER_ENERGY_CURRENT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public L1POWER_ENERGY_CURRENT[] POWER_ENERGY_CURRENT {
            get {
                return this.pOWER_ENERGY_CURRENTField;
            }
            set {
                this.pOWER_ENERGY_CURRENTField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("POWER_ENERGY_LAST", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public L1POWER_ENERGY_LAST[] POWER_ENERGY_LAST {
            get {
                return this.pOWER_ENERGY_LASTField;
            }
            set {
                this.pOWER_ENERGY_LASTField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("v", typeof(v))]
        public v[] HARM_U {
            get {
                return this.hARM_UField;
            }
            set {
                this.hARM_UField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("v", typeof(v))]
        public v[] HARM_I {
            get {
                return this.hARM_IField;
            }
            set {
                this.hARM_IField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("v", typeof(v))]
        public v[] INETER_HARM_U {
            get {
                return this.iNETER_HARM_UField;
            }
            set {
                this.iNETER_HARM_UField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("v", typeof(v))]
        public v[] INTER_HARM_I {
            get {
                return this.iNTER_HARM_IField;
            }
            set {
                this.iNTER_HARM_IField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("FLICKER", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public L1FLICKER[] FLICKER {
            get {
                return this.fLICKERField;
            }
            set {
                this.fLICKERField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class L1FLICKER {
        
        private string p_INSTField;
        
        private string p_STField;
        
        private string p_LTField;
        
        private string p_ST_1MINField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string P_INST {
            get {
                return this.p_INSTField;
            }
            set {
                this.p_INSTField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string P_ST {
            get {
                return this.p_STField;
            }
            set {
                this.p_STField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string P_LT {
            get {
                return this.p_LTField;
            }
            set {
                this.p_LTField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string P_ST_1MIN {
            get {
                return this.p_ST_1MINField;
            }
            set {
                this.p_ST_1MINField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class L1POWER_ENERGY {
        
        private string pField;
        
        private string sField;
        
        private string qField;
        
        private string ep_pField;
        
        private string ep_mField;
        
        private string eq_pField;
        
        private string eq_mField;
        
        private string es_pField;
        
        private string es_mField;
        
        private PF[] pfField;
        
        private DPF[] dPFField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string P {
            get {
                return this.pField;
            }
            set {
                this.pField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string S {
            get {
                return this.sField;
            }
            set {
                this.sField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Q {
            get {
                return this.qField;
            }
            set {
                this.qField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Ep_p {
            get {
                return this.ep_pField;
            }
            set {
                this.ep_pField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Ep_m {
            get {
                return this.ep_mField;
            }
            set {
                this.ep_mField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Eq_p {
            get {
                return this.eq_pField;
            }
            set {
                this.eq_pField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Eq_m {
            get {
                return this.eq_mField;
            }
            set {
                this.eq_mField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Es_p {
            get {
                return this.es_pField;
            }
            set {
                this.es_pField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Es_m {
            get {
                return this.es_mField;
            }
            set {
                this.es_mField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("PF")]
        public PF[] PF {
            get {
                return this.pfField;
            }
            set {
                this.pfField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("DPF")]
        public DPF[] DPF {
            get {
                return this.dPFField;
            }
            set {
                this.dPFField = value;
            }
        }
    }
}
