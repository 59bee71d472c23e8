/*
 * Holds strings paired with integer ids in parallel lists, where the same index in strings, IDs
 * and Assigned describes one entry. Entries are added together so the lists keep equal lengths.
 * Looking up an id also marks that entry as assigned. The array getters return copies of the
 * lists.
 */
using System.Collections.Generic;

namespace SeltaVel.Ftd.Constructs.Modules.All.Text
{
	public class TextAndIdentifiers
	{
		public List<string> strings = new List<string>();

		public List<int> IDs = new List<int>();

		public List<bool> Assigned = new List<bool>();

		public TextAndIdentifiers()
		{
		}

		public TextAndIdentifiers(string[] stringArray, int[] IDArray)
		{
			// Assigned is sized from the ID array; the string array is taken as given.
			this.strings = new List<string>(stringArray);
			this.IDs = new List<int>(IDArray);
			this.Assigned = new List<bool>();
			for (int i = 0; i < this.IDs.Count; i++)
			{
				this.Assigned.Add(false);
			}
		}

		public void Add(string text, int ID)
		{
			this.strings.Add(text);
			this.IDs.Add(ID);
			this.Assigned.Add(false);
		}

		public string[] GetStrings()
		{
			string[] array = new string[this.strings.Count];
			this.strings.CopyTo(array);
			return array;
		}

		public int[] GetIDs()
		{
			int[] array = new int[this.IDs.Count];
			this.IDs.CopyTo(array);
			return array;
		}

		public bool GetTextForID(int ID, out string stringWeFound)
		{
			// Linear scan, so with duplicate ids only the first match is returned and marked.
			for (int i = 0; i < this.IDs.Count; i++)
			{
				if (this.IDs[i] == ID)
				{
					stringWeFound = this.strings[i];
					this.Assigned[i] = true;
					return true;
				}
			}
			// On a miss the out value is an empty string and nothing is marked.
			stringWeFound = "";
			return false;
		}
	}
}
