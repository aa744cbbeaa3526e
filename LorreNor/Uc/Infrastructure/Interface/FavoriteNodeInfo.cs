/*
 * Favorites tree node: Nodes nests child nodes recursively, and each node carries an address, an
 * instance Guid, notes and a source.
 */
using System;
using System.Collections.Generic;
 
namespace LorreNor.Uc.Infrastructure.Interface
{
  sealed class FavoriteNodeInfo
  {
    public string Address { get; set; }
 
    public bool IsFolder { get; set; }
    public Guid Instance { get; set; }
    public string UserNotes { get; set; }
    public string Source { get; set; }
    public List<FavoriteNodeInfo> Nodes { get; set; }
  }
}
