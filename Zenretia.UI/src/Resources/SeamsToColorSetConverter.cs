using System;
using System.Collections.Generic;
using Zenretia.ObjectModel;

namespace Zenretia.UI.Resources
{
	using SeamObj = Zenretia.ObjectModel.Seam;

	public class SeamsToColorSetConverter : MultiValueConverter<IEnumerable<SeamObj>?, ColorSet>
	{
		protected override Func<IEnumerable<SeamObj>?, ColorSet, object?> ConvertFunc => SelectedSeamsToColorSet;
	}
}
