// Stands in for the EIF host: writes messages to standard error and progress to standard output.
namespace torneTec.EIF.Importer.Base {
  using torneTec.EIF.Messages.Definitions;
  using torneTec.EIF.Messages.Definitions.Interfaces;
  using System;
  using System.Collections.Generic;

  public class MessageWriter : IFMessages, IFMessagesProgress {
    private List<int> maximums = new List<int>();

    public void AddMessage(MessageType type, string source, string id, string format, params object[] args) {
      Console.Error.WriteLine(format, args);
    }

    public int GetProgressHandle(string name, int maximum) {
      maximums.Add(maximum);
      return maximums.Count;
    }

    public void AddMessage(int handle, int value, string id, string text) {
      Console.WriteLine("{0} of {1}: {2}", value, maximums[handle - 1], text);
    }

    public void ReleaseProgressHandle(int handle) {
    }
  }
}
