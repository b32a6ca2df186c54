// Stands in for the EIF host: its container of items, kept in memory by type.
namespace torneTec.EIF.Container {
  using System;
  using System.Collections.Generic;

  public class Container {
    private Dictionary<Type, object> items = new Dictionary<Type, object>();

    public void Set<T>(T item) {
      items[typeof(T)] = item;
    }

    public T Get<T>() where T : class {
      return items.TryGetValue(typeof(T), out object item) ? (T)item : null;
    }
  }
}
