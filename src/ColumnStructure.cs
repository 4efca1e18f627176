/*
 * Serializable wrapper for a list of CellConfig entries.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ColumnStructure
{
	public List<CellConfig> cells; 
}
