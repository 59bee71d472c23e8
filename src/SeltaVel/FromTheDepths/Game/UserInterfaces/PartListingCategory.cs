/*
 * Keeps named part filters and tracks which one is selected. The first category added becomes the
 * selection automatically. A part passes when no category is selected or when the selected filter
 * accepts it.
 */
using System;
using System.Collections.Generic;

namespace SeltaVel.FromTheDepths.Game.UserInterfaces
{
	public class PartCategory<T> where T : class
	{
		public PartCategory(string name, string tooltip, Func<T, bool> fnFilter)
		{
            this.Name = name;
            this.ToolTip = tooltip;
            this.FnFilter = fnFilter;
        }
		public string Name = "";
		public string ToolTip = "";
		public Func<T, bool> FnFilter;
    }
	public class PartListingCategoryManager<T> where T : class
	{
		public List<PartCategory<T>> Categories = new List<PartCategory<T>>();
		public PartCategory<T> SelectedCategoy;
		public void Add(PartCategory<T> newCategory)
		{
			this.Categories.Add(newCategory);
			if (this.Categories.Count == 1)
			{
				this.SelectedCategoy = newCategory;
			}
		}
		public bool IsOk(T part)
		{
			// A null selection lets every part through, so deselecting a category shows all parts.
			return this.SelectedCategoy == null || this.SelectedCategoy.FnFilter(part);
		}
    }
}
