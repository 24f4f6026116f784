/*
 * Holds per-key instance counts, a total counter, and a list of key-count pairs.
 */
using System.Collections.Generic;
using UnityEngine;

public class LeakCounter
{
    public Dictionary<string, int> objectInstances = new Dictionary<string, int>();

    public int allCounters;

    public List<KeyValuePair<string, int>> sortedObjectInstances;
}
