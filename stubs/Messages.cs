// Stands in for the EIF host: its message types and message sinks.
namespace torneTec.EIF.Messages.Definitions {
  public enum MessageType {
    Error
  }
}

namespace torneTec.EIF.Messages.Definitions.Interfaces {
  public interface IFMessages {
    void AddMessage(MessageType type, string source, string id, string format, params object[] args);
  }

  public interface IFMessagesProgress {
    int GetProgressHandle(string name, int maximum);
    void AddMessage(int handle, int value, string id, string text);
    void ReleaseProgressHandle(int handle);
  }
}
