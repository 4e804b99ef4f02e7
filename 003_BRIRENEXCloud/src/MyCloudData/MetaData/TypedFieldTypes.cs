/*
 * Control styles for typed fields: Radiobutton = 0, CheckBox = 1, ComboBox = 2.
 */
namespace BRIRENEX.Cloud.MyCloudData.MetaData {
    public enum TypedFieldTypes { Radiobutton, CheckBox, ComboBox }
}
