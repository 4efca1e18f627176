/*
 * A plain record of one burned candy: its burn kind, two path lengths, an order, and the set of
 * cells it was added from.
 */
using System.Collections.Generic;

public class BurnedCandy
{
    public CandyObject candy;
    public BurnKind burnKind;
    public int pathLength;
    public int addPathLength;
    public int order;
    public HashSet<Cell> addedFrom = new HashSet<Cell>();
}
