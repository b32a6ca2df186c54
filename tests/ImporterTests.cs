/*
 * Tests the A2L importer by writing A2L text to a temporary file, importing it under a root ECU
 * symbol, and checking the children added to that root. The test class is also both message sinks,
 * so error and progress text go into one list that the assertions inspect. xUnit creates a new
 * instance for each test, so that list and the root start empty every time.
 */
namespace torneTec.EIF.Importer.A2L.Tests {
  using TorneTec.Hbc.Data;
  using torneTec.EIF.Container;
  using torneTec.EIF.Dataobject.Definitions.Symbol;
  using torneTec.EIF.Location;
  using torneTec.EIF.Messages.Definitions;
  using torneTec.EIF.Messages.Definitions.Interfaces;
  using System.Collections.Generic;
  using System.IO;
  using System.Linq;
  using Xunit;

  public class ImporterTests : IFMessages, IFMessagesProgress {
    private List<string> lines = new List<string>();
    private IObjectBase ecu = new ObjectBase("ECU", "0x0", "0x0", Flags.STORE);

    void IFMessages.AddMessage(MessageType type, string source, string id, string format, params object[] args) {
      lines.Add(string.Format(format, args));
    }

    /// <summary>
    /// One fixed handle is enough because the progress callback below ignores the handle.
    /// </summary>
    int IFMessagesProgress.GetProgressHandle(string name, int maximum) {
      return 1;
    }

    void IFMessagesProgress.AddMessage(int handle, int value, string id, string text) {
      lines.Add(value + " " + text);
    }

    void IFMessagesProgress.ReleaseProgressHandle(int handle) {
    }

    private void Import(string path) {
      Container handle = new Container();
      handle.Set(new Access());
      handle.Set(ecu);
      // The container keys items by the type argument, so the interface types must be given
      // explicitly; otherwise this would be stored under ImporterTests.
      handle.Set<IFMessages>(this);
      handle.Set<IFMessagesProgress>(this);
      new Importer(null).ImportLocation(handle, new Location(path), new Container());
    }

    [Fact]
    public void ImportsMeasurementsAndCharacteristics() {
      // The asserted result expects these cases to be dropped: NoAddr, which has no ECU_ADDRESS
      // outside its annotation; the addresses inside the annotation and the comment; and Alias,
      // which repeats Speed's 0x1000.
      string text = "/begin MEASUREMENT NoAddr \"virtual\" UWORD CM 0 0 0 100 /begin ANNOTATION /end ANNOTATION /end MEASUREMENT\n"
        + "/begin MEASUREMENT Speed \"speed\" UWORD CM 0 0 0 100\n"
        + "  /begin ANNOTATION ECU_ADDRESS 0xBAD1 /end ANNOTATION\n"
        + "  ECU_ADDRESS 0x1000\n/end MEASUREMENT\n"
        + "/begin MEASUREMENT Temp \"temp\" SBYTE CM 0 0 0 100 /* ECU_ADDRESS 0xBAD2 */ ECU_ADDRESS 0x1002 /end MEASUREMENT\n"
        + "/begin CHARACTERISTIC Idle \"idle\" VALUE 0x2000 RL 0 CM 0 100 /end CHARACTERISTIC\n"
        + "/begin CHARACTERISTIC Alias \"alias\" VALUE 0x1000 RL 0 CM 0 100 /end CHARACTERISTIC\n";
      string path = Path.GetTempFileName();
      File.WriteAllText(path, text);
      Import(path);
      File.Delete(path);
      Assert.Equal(new[] { "Speed 0x1000", "Temp 0x1002", "Idle 0x2000" }, ecu.Childs.Select(s => s.Name + " " + s.Address));
      // The last progress line is expected to carry the full text length as its value.
      Assert.Equal(text.Length + " Completed", lines.Last());
    }

    [Fact]
    public void ReportsALocationThatCannotBeOpened() {
      // Location.OpenStream gives null for a file that does not exist, which is the case this path
      // is meant to hit.
      string path = Path.Combine(Path.GetTempPath(), "missing.a2l");
      Import(path);
      Assert.Empty(ecu.Childs);
      // Exactly one line is expected: the error, with no progress output.
      Assert.Equal(new[] { "Not able to import '" + path + "'" }, lines);
    }
  }
}
