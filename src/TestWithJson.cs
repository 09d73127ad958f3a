/*
 * Serializable class whose test property reads and writes the test2 field.
 */
using UnityEngine;

[System.Serializable]
public class TestWithJson
{
		
		public int test2;

		public int test {
				get { 
						return test2;
				}
				set {
						test2 = value;
				}
		}
}
