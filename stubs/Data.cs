// Stands in for the EIF host's HBC data layer: its object and handler types.
namespace TorneTec.Hbc.Data {
  using torneTec.EIF.Dataobject.Definitions.Symbol;
  using System.Collections.Generic;

  public interface IObjectBase {
    string Name { get; }
    string Address { get; }
    List<IObjectBase> Childs { get; }
  }

  public interface IGenerator<T> {
    T Generate(string name, string address, string size, Flags flags);
  }

  public interface IRelationAccessor {
    void Add(IEnumerable<IObjectBase> childs, IObjectBase parent);
  }
}
