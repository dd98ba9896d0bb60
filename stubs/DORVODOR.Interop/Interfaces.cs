// Stand-in for the DORVODOR framework's COM type library: the interfaces that DORVODOR.CoreLib uses,
// with only the members it calls. The framework itself (a COM server) can't be had here.
using System.Collections;

namespace DORVODOR
{
    public interface IInteropEnumerable : IEnumerable
    {
        bool ContainsString(string value);
    }

    public interface IInteropEnumAdd
    {
        void Add(object obj);
    }

    public interface IConfig
    {
        IInteropEnumerable GetKeys();
        string GetValue(string key);
        bool HasKey(string key);
        IInteropEnumerable GetSubConfigKeys();
        IConfig GetSubConfig(string name);
    }

    public interface IConfigReader { }
    public interface IConfigManager { }
    public interface IConfigurationService { }
    public interface ILoaderService { }
    public interface IEventService { }
    public interface ILogger { }

    public interface ILoggingService
    {
        ILogger GetLogger(string Category);
    }

    public interface IEventHandler
    {
        void Handle(IInteropEnumerable args);
    }

    public interface IResultBase
    {
        IInteropEnumerable MetadataKeys();
        string GetMetadata(string key);
        void SetMetadata(string key, string value);
    }

    public interface IResultData : IResultBase
    {
        IInteropEnumerable Columns();
        IInteropEnumerable Rows();
        void AddColumn(string name);
        IResultRow CreateEmptyRow();
        void AddRow(IResultRow row);
    }

    public interface IResultRow
    {
        IInteropEnumerable Columns();
        IInteropEnumerable Values();
        string GetValue(string colName);
        void SetValue(string colName, string value);
    }

    public interface IService
    {
        string GetNLType();
        void SetDORVODOR(ServiceFactory insf);
        void Configure(string cfgstr);
    }

    public interface IUnitTest
    {
        IInteropEnumerable ReturnList();
        void throwEx(string ok, string ok2);
        void grabService(string ok);
        void connectDB(string ok);
    }

    public interface IServiceFactory
    {
        object GetService(string name);
    }

    public interface ServiceFactory : IServiceFactory { }

    public interface IErrorService
    {
        object CreateException(string type);
        ISSAErrorInfo GetErrorInfo(int code);
    }

    public interface ISSACreateErrorInfo
    {
        void SetMessage(string message);
    }

    public interface ISSAErrorInfo
    {
        int hresult();
        string type();
        string message();
        string helpString();
        int helpId();
    }
}
