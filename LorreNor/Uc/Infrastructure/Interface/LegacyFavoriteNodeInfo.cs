/*
 * Serializable flat favorites record; unlike FavoriteNodeInfo it has no child list and keeps its
 * key, parent key and order id as plain fields.
 */
using System;

namespace LorreNor.Uc.Infrastructure.Interface
{
  [Serializable]
  public class LegacyFavoriteNodeInfo
  {
    public string NodePath { get; set; }
    public string NodeKey { get; set; }
    public int OrderId { get; set; }
    public string UserNotes { get; set; }
    public string ParentKey { get; set; }
    public string SubsystemInstanceProviderType { get; set; }
    public string Source { get; set; }
  }
}
