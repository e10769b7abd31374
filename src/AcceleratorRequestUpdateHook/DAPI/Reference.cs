namespace AcceleratorRequestUpdateHook.DAPI {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.ServiceModel;
    using System.CodeDom.Compiler;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SetRequestHeaderFieldValue", WrapperNamespace="http://directa.biomni.com/DirectaApi/", IsWrapped=false)]
    public partial class SetRequestHeaderFieldValueRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="SetRequestHeaderFieldValue", Namespace="http://directa.biomni.com/DirectaApi/", Order=0)]
        public AcceleratorRequestUpdateHook.DAPI.SetRequestHeaderFieldValueRequestBody Body;
        
        public SetRequestHeaderFieldValueRequest() {
        }
        
        public SetRequestHeaderFieldValueRequest(AcceleratorRequestUpdateHook.DAPI.SetRequestHeaderFieldValueRequestBody Body) {
            this.Body = Body;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://directa.biomni.com/DirectaApi/")]
    public partial class SetRequestHeaderFieldValueRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public int requestId;
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string fieldCode;
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string fieldValue;
        
        public SetRequestHeaderFieldValueRequestBody() {
        }
        
        public SetRequestHeaderFieldValueRequestBody(int requestId, string fieldCode, string fieldValue) {
            this.requestId = requestId;
            this.fieldCode = fieldCode;
            this.fieldValue = fieldValue;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SetRequestHeaderFieldValueResponse", WrapperNamespace="http://directa.biomni.com/DirectaApi/", IsWrapped=false)]
    public partial class SetRequestHeaderFieldValueResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="SetRequestHeaderFieldValueResponse", Namespace="http://directa.biomni.com/DirectaApi/", Order=0)]
        public AcceleratorRequestUpdateHook.DAPI.SetRequestHeaderFieldValueResponseBody Body;
        
        public SetRequestHeaderFieldValueResponse() {
        }
        
        public SetRequestHeaderFieldValueResponse(AcceleratorRequestUpdateHook.DAPI.SetRequestHeaderFieldValueResponseBody Body) {
            this.Body = Body;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute()]
    public partial class SetRequestHeaderFieldValueResponseBody {
        
        public SetRequestHeaderFieldValueResponseBody() {
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetRequestHeaderFieldValue", WrapperNamespace="http://directa.biomni.com/DirectaApi/", IsWrapped=false)]
    public partial class GetRequestHeaderFieldValueRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetRequestHeaderFieldValue", Namespace="http://directa.biomni.com/DirectaApi/", Order=0)]
        public AcceleratorRequestUpdateHook.DAPI.GetRequestHeaderFieldValueRequestBody Body;
        
        public GetRequestHeaderFieldValueRequest() {
        }
        
        public GetRequestHeaderFieldValueRequest(AcceleratorRequestUpdateHook.DAPI.GetRequestHeaderFieldValueRequestBody Body) {
            this.Body = Body;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://directa.biomni.com/DirectaApi/")]
    public partial class GetRequestHeaderFieldValueRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public int requestId;
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string fieldCode;
        
        public GetRequestHeaderFieldValueRequestBody() {
        }
        
        public GetRequestHeaderFieldValueRequestBody(int requestId, string fieldCode) {
            this.requestId = requestId;
            this.fieldCode = fieldCode;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetRequestHeaderFieldValueResponse", WrapperNamespace="http://directa.biomni.com/DirectaApi/", IsWrapped=false)]
    public partial class GetRequestHeaderFieldValueResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetRequestHeaderFieldValueResponse", Namespace="http://directa.biomni.com/DirectaApi/", Order=0)]
        public AcceleratorRequestUpdateHook.DAPI.GetRequestHeaderFieldValueResponseBody Body;
        
        public GetRequestHeaderFieldValueResponse() {
        }
        
        public GetRequestHeaderFieldValueResponse(AcceleratorRequestUpdateHook.DAPI.GetRequestHeaderFieldValueResponseBody Body) {
            this.Body = Body;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://directa.biomni.com/DirectaApi/")]
    public partial class GetRequestHeaderFieldValueResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string GetRequestHeaderFieldValueResult;
        
        public GetRequestHeaderFieldValueResponseBody() {
        }
        
        public GetRequestHeaderFieldValueResponseBody(string GetRequestHeaderFieldValueResult) {
            this.GetRequestHeaderFieldValueResult = GetRequestHeaderFieldValueResult;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SetRequestSupplierFieldValue", WrapperNamespace="http://directa.biomni.com/DirectaApi/", IsWrapped=false)]
    public partial class SetRequestSupplierFieldValueRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="SetRequestSupplierFieldValue", Namespace="http://directa.biomni.com/DirectaApi/", Order=0)]
        public AcceleratorRequestUpdateHook.DAPI.SetRequestSupplierFieldValueRequestBody Body;
        
        public SetRequestSupplierFieldValueRequest() {
        }
        
        public SetRequestSupplierFieldValueRequest(AcceleratorRequestUpdateHook.DAPI.SetRequestSupplierFieldValueRequestBody Body) {
            this.Body = Body;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://directa.biomni.com/DirectaApi/")]
    public partial class SetRequestSupplierFieldValueRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public int requestId;
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string supplierCode;
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string fieldCode;
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string fieldValue;
        
        public SetRequestSupplierFieldValueRequestBody() {
        }
        
        public SetRequestSupplierFieldValueRequestBody(int requestId, string supplierCode, string fieldCode, string fieldValue) {
            this.requestId = requestId;
            this.supplierCode = supplierCode;
            this.fieldCode = fieldCode;
            this.fieldValue = fieldValue;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SetRequestSupplierFieldValueResponse", WrapperNamespace="http://directa.biomni.com/DirectaApi/", IsWrapped=false)]
    public partial class SetRequestSupplierFieldValueResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="SetRequestSupplierFieldValueResponse", Namespace="http://directa.biomni.com/DirectaApi/", Order=0)]
        public AcceleratorRequestUpdateHook.DAPI.SetRequestSupplierFieldValueResponseBody Body;
        
        public SetRequestSupplierFieldValueResponse() {
        }
        
        public SetRequestSupplierFieldValueResponse(AcceleratorRequestUpdateHook.DAPI.SetRequestSupplierFieldValueResponseBody Body) {
            this.Body = Body;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute()]
    public partial class SetRequestSupplierFieldValueResponseBody {
        
        public SetRequestSupplierFieldValueResponseBody() {
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetRequestSupplierFieldValue", WrapperNamespace="http://directa.biomni.com/DirectaApi/", IsWrapped=false)]
    public partial class GetRequestSupplierFieldValueRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetRequestSupplierFieldValue", Namespace="http://directa.biomni.com/DirectaApi/", Order=0)]
        public AcceleratorRequestUpdateHook.DAPI.GetRequestSupplierFieldValueRequestBody Body;
        
        public GetRequestSupplierFieldValueRequest() {
        }
        
        public GetRequestSupplierFieldValueRequest(AcceleratorRequestUpdateHook.DAPI.GetRequestSupplierFieldValueRequestBody Body) {
            this.Body = Body;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://directa.biomni.com/DirectaApi/")]
    public partial class GetRequestSupplierFieldValueRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public int requestId;
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string supplierCode;
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string fieldCode;
        
        public GetRequestSupplierFieldValueRequestBody() {
        }
        
        public GetRequestSupplierFieldValueRequestBody(int requestId, string supplierCode, string fieldCode) {
            this.requestId = requestId;
            this.supplierCode = supplierCode;
            this.fieldCode = fieldCode;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetRequestSupplierFieldValueResponse", WrapperNamespace="http://directa.biomni.com/DirectaApi/", IsWrapped=false)]
    public partial class GetRequestSupplierFieldValueResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetRequestSupplierFieldValueResponse", Namespace="http://directa.biomni.com/DirectaApi/", Order=0)]
        public AcceleratorRequestUpdateHook.DAPI.GetRequestSupplierFieldValueResponseBody Body;
        
        public GetRequestSupplierFieldValueResponse() {
        }
        
        public GetRequestSupplierFieldValueResponse(AcceleratorRequestUpdateHook.DAPI.GetRequestSupplierFieldValueResponseBody Body) {
            this.Body = Body;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://directa.biomni.com/DirectaApi/")]
    public partial class GetRequestSupplierFieldValueResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string GetRequestSupplierFieldValueResult;
        
        public GetRequestSupplierFieldValueResponseBody() {
        }
        
        public GetRequestSupplierFieldValueResponseBody(string GetRequestSupplierFieldValueResult) {
            this.GetRequestSupplierFieldValueResult = GetRequestSupplierFieldValueResult;
        }
    }
}
