/*
 * Builds a key-to-text Hashtable from lines shaped like "key" = "value", skipping lines that don't
 * start with a quote or lack '='.
 */
using System.Collections;

public class DarkNebulaStringParser {
	public static Hashtable Parse(string s) {
		Hashtable table = new Hashtable();
		
		string[] lines = s.Split( '\n' );
		
		foreach(string line in lines) {
			if (!line.StartsWith("\"")) {continue;}
			
			string[] kv = line.Split( new char[] {'='}, 2 );
			
			if (kv.Length <= 1) {continue;}
	
			string key = kv[0];
			key = key.Split( '"' )[1];
			
			string value = kv[1];
			value = value.Split( '"' )[1];
			
			// A repeated key makes Add throw.
			table.Add(key, value);
		}
		
		return table;
	}
}
