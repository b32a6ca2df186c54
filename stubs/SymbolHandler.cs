// Stands in for the EIF host's HBC data layer: the symbol data handler and its objects, kept in memory.
namespace TorneTec.Hbc.Data {
  using torneTec.EIF.Dataobject.Definitions.Symbol;
  using System.Collections.Generic;

  public class SymbolHandler : IGenerator<IObjectBase>, IRelationAccessor {
    public IObjectBase Generate(string name, string address, string size, Flags flags) {
      return new ObjectBase(name, address, size, flags);
    }

    public void Add(IEnumerable<IObjectBase> childs, IObjectBase parent) {
      parent.Childs.AddRange(childs);
    }
  }

  public class ObjectBase : IObjectBase {
    public string Name { get; }
    public string Address { get; }
    public string Size { get; }
    public Flags Flags { get; }
    public List<IObjectBase> Childs { get; } = new List<IObjectBase>();

    public ObjectBase(string name, string address, string size, Flags flags) {
      Name = name;
      Address = address;
      Size = size;
      Flags = flags;
    }
  }
}
