// Stands in for the EIF host's HBC data layer: access to its data handlers, kept in memory.
namespace TorneTec.Hbc.Data {
  using System.Collections.Generic;

  public class Access {
    public DataAspect DataAspect { get; } = new DataAspect();
  }

  public class DataAspect {
    private Dictionary<string, object> handlers = new Dictionary<string, object> { { "torneTec_EIF_Datahandler_Symbol", new SymbolHandler() } };

    public IGenerator<T> GetGenerator<T>(string handler) {
      return (IGenerator<T>)handlers[handler];
    }

    public IRelationAccessor GetRelationAccessor(string handler, object context) {
      return (IRelationAccessor)handlers[handler];
    }
  }
}
