/*
 * List-like contract: parameterless Add returns an object, and items are removed by index, by
 * item, or all at once.
 */
using System;

namespace BRIRENEX.vFormats {
	public interface ICloudIterative {
		
		Object Add();
		void RemoveAt(int index);
		void Clear();
		void Remove(object item);
	}
}
