/*
 * Versioned binary value under a long key; StoragePair implements it.
 */
using System;

namespace Sellerix.Storage.DAL.Models;

public interface IStoragePair
{
    long Key { get; set; }
    int Version { get; set; }
    byte[] Value { get; set; }
}
