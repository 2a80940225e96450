using System;
using System.ServiceModel;
namespace KNmAucauBD.ServiceReference
{
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [ServiceContract(Namespace = "http://kactus", ConfigurationName = "ServiceReference.IKNmAucauWCF", SessionMode = SessionMode.Required)]
    public interface IKNmAucauWCF
    {
        [OperationContract(Action = "http://kactus/IKNmAucauWCF/AS_ApplyUpdates", ReplyAction = "http://kactus/IKNmAucauWCF/AS_ApplyUpdatesResponse")]
        [ServiceKnownType(typeof(object[]))]
        object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData);
        [OperationContract(Action = "http://kactus/IKNmAucauWCF/AS_GetRecords", ReplyAction = "http://kactus/IKNmAucauWCF/AS_GetRecordsResponse")]
        [ServiceKnownType(typeof(object[]))]
        object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData);
        [OperationContract(Action = "http://kactus/IKNmAucauWCF/AS_DataRequest", ReplyAction = "http://kactus/IKNmAucauWCF/AS_DataRequestResponse")]
        [ServiceKnownType(typeof(object[]))]
        object AS_DataRequest(string ProviderName, object[] Data);
        [OperationContract(Action = "http://kactus/IKNmAucauWCF/AS_GetProviderNames", ReplyAction = "http://kactus/IKNmAucauWCF/AS_GetProviderNamesResponse")]
        object AS_GetProviderNames();
        [OperationContract(Action = "http://kactus/IKNmAucauWCF/AS_GetParams", ReplyAction = "http://kactus/IKNmAucauWCF/AS_GetParamsResponse")]
        [ServiceKnownType(typeof(object[]))]
        object AS_GetParams(string ProviderName, ref object OwnerData);
        [OperationContract(Action = "http://kactus/IKNmAucauWCF/AS_RowRequest", ReplyAction = "http://kactus/IKNmAucauWCF/AS_RowRequestResponse")]
        [ServiceKnownType(typeof(object[]))]
        object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData);
        [OperationContract(Action = "http://kactus/IKNmAucauWCF/AS_Execute", ReplyAction = "http://kactus/IKNmAucauWCF/AS_ExecuteResponse")]
        [ServiceKnownType(typeof(object[]))]
        void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData);
        [OperationContract(Action = "http://kactus/IKNmAucauWCF/ProgramLogin", ReplyAction = "http://kactus/IKNmAucauWCF/ProgramLoginResponse")]
        [ServiceKnownType(typeof(object[]))]
        int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError);
        [OperationContract(Action = "http://kactus/IKNmAucauWCF/Generic", ReplyAction = "http://kactus/IKNmAucauWCF/GenericResponse")]
        [ServiceKnownType(typeof(object[]))]
        int Generic(object[] pDataIN, out object[] pDataOUT);
        [OperationContract(Action = "http://kactus/IKNmAucauWCF/BuscarFechaServidor", ReplyAction = "http://kactus/IKNmAucauWCF/BuscarFechaServidorResponse")]
        DateTime BuscarFechaServidor();
        [OperationContract(Action = "http://kactus/IKNmAucauWCF/ActualizarSalidas", ReplyAction = "http://kactus/IKNmAucauWCF/ActualizarSalidasResponse")]
        void ActualizarSalidas(string pStCodProg);
        [OperationContract(Action = "http://kactus/IKNmAucauWCF/BuscarPathProgramaArreglo", ReplyAction = "http://kactus/IKNmAucauWCF/BuscarPathProgramaArregloResponse")]
        [ServiceKnownType(typeof(object[]))]
        void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT);
        [OperationContract(Action = "http://kactus/IKNmAucauWCF/GenerarRMT", ReplyAction = "http://kactus/IKNmAucauWCF/GenerarRMTResponse")]
        [ServiceKnownType(typeof(object[]))]
        int GenerarRMT(object[] pDataIN);
        [OperationContract(Action = "http://kactus/IKNmAucauWCF/AsignaEmpresa", ReplyAction = "http://kactus/IKNmAucauWCF/AsignaEmpresaResponse")]
        [ServiceKnownType(typeof(object[]))]
        void AsignaEmpresa(object[] pDataIN);
        [OperationContract(Action = "http://kactus/IKNmAucauWCF/EjecutarSQL", ReplyAction = "http://kactus/IKNmAucauWCF/EjecutarSQLResponse")]
        [ServiceKnownType(typeof(object[]))]
        int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError);
    }
}
