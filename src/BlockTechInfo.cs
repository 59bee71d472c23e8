/*
 * Builds the list of lines shown as a block's technical info. Each line is either a one-part
 * statement or a name and value pair. Both adder methods return the same instance so calls can be
 * chained. Text between << and >> is turned into cyan bold rich text, so "<<Range>>" becomes
 * "<color=cyan><b>Range</b></color>".
 */
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Localisation;
using SeltaVel.Ui.Displayer.Types;

public class BlockTechInfo
{
	public List<BlockTechInfo.TechInfo> Info { get; private set; }

	public BlockTechInfo()
	{
		this.Info = new List<BlockTechInfo.TechInfo>();
	}

	public BlockTechInfo AddStatement(string statement)
	{
		this.Info.Add(new BlockTechInfo.TechInfo(statement));
		return this;
	}
    
	/// <summary>
	/// The value is stored as its ToString result, so a null value throws here.
	/// </summary>
	public BlockTechInfo AddSpec(string name, object value)
	{
		this.Info.Add(new BlockTechInfo.TechInfo(name, value.ToString()));
		return this;
	}

	public struct TechInfo
	{
		public bool TwoParts
		{
			get
			{
				// A spec whose value renders as an empty string is shown as a one-part statement.
				return this.value != "";
			}
		}

        public string OnePartStatement
		{
			get
			{
				return this.name;
			}
		}

		public string PartA
		{
			get
			{
				return this.name + ":";
			}
		}

		public string PartB
		{
			get
			{
				return this.value;
			}
		}

		public TechInfo(string name, string value)
		{
			this.name = name;
			this.value = value;
			this.Rep();
		}

		public TechInfo(string name)
		{
			this.name = name;
			this.value = "";
			this.Rep();
		}

		/// <summary>
		/// Runs in both constructors after the fields are set, so the stored text already carries
		/// the colour tags.
		/// </summary>
		private void Rep()
		{
			this.name = this.name.Replace("<<", "<color=cyan><b>").Replace(">>", "</b></color>");
			this.value = this.value.Replace("<<", "<color=cyan><b>").Replace(">>", "</b></color>");
		}

		public string name;

		public string value;
    }
}
