/*
 * Holds a tutorial text block's saved strings: a title, a subtitle and a body, each with its own
 * length cap, plus two obsolete part-2 fields. GetSubTitle and GetText fold any non-default part-2
 * text into the main field and reset it, so callers reading through them see one combined string.
 */
using System;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation.Widgets;

namespace SeltaVel.Blocks.Tutorials
{
    public class TextBlockData : PrototypeSystem
    {
		[ LocalVariableScraped( 0U, "###Tutorial_TextBlock.Attribute_Title", "The title", "" ) ]
		public VarString Text0
		{
			get;
			set;
		} = new VarString( "", 500 );

		[ LocalVariableScraped( 1U, "###Tutorial_TextBlock.Attribute_Subtitle", "The subtitle", "" ) ]
		public VarString Text1
		{
			get;
			set;
		} = new VarString( "", 4000 );

		[ LocalVariableScraped( 2U, "###Tutorial_TextBlock.Attribute_Text", "The text", "" ) ]
		public VarString Text2
		{
			get;
			set;
		} = new VarString( "", 4000 );

		[ LocalVariableScraped( 3U, "###Tutorial_TextBlock.Attribute_SubtitlePart2", "The subtitle part 2", "" ), Obsolete ]
		public VarString Text3
		{
			get;
			set;
		} = new VarString( "", 255 );

		[ LocalVariableScraped( 4U, "###Tutorial_TextBlock.Attribute_TextPart2", "The text part 2", "" ), Obsolete ]
		public VarString Text4
		{
			get;
			set;
		} = new VarString( "", 255 );

		public TextBlockData( uint uniqueId ) : base( uniqueId )
		{
		}

		/// <summary>
		/// Example: Text1 "Intro" and Text3 " more" returns "Intro more" and resets Text3, which
		/// keeps a second call from appending the same text again.
		/// </summary>
		public string GetSubTitle()
		{
			if ( !this.Text3.RetainsDefaultValue() )
			{
				VarString text = this.Text1;
				text.Us += this.Text3.Us;
				this.Text3.Reset();
			}
			return this.Text1.Us;
		}

		public void SetSubTitle( string value )
		{
			this.Text1.Us = value;
		}

		public string GetText()
		{
			if ( !this.Text4.RetainsDefaultValue() )
			{
				VarString text = this.Text2;
				text.Us += this.Text4.Us;
				this.Text4.Reset();
			}
			return this.Text2.Us;
		}

		public void SetText( string value )
		{
			this.Text2.Us = value;
		}
	}
}
