/*
 * Builds a root ECU symbol and puts it, with the data access layer, into a container. It imports
 * the A2L file named by the first argument and prints each child symbol's name and address.
 */
namespace Example {
  using TorneTec.Hbc.Data;
  using torneTec.EIF.Container;
  using torneTec.EIF.Dataobject.Definitions.Symbol;
  using torneTec.EIF.Location;
  using System;

  public static class Program {
    public static void Main(string[] args) {
      IObjectBase ecu = new ObjectBase("ECU", "0x0", "0x0", Flags.STORE);
      Container handle = new Container();
      handle.Set(new Access());
      handle.Set(ecu);
      new torneTec.EIF.Importer.A2L.Importer(null).ImportLocation(handle, new Location(args[0]), new Container());
      // Imported symbols are read back as children of the root object that was placed in the
      // container.
      foreach (IObjectBase symbol in ecu.Childs) {
        Console.WriteLine("{0} {1}", symbol.Name, symbol.Address);
      }
    }
  }
}
