using System;
using System.Collections.Generic;
using BRIRENEX.Common;
namespace BRIRENEX.vFormats
{
    public static class vUtility
    {

        internal static void IsBoolean(bool isPref, vParamCollection vParamCollection, vCardVersion versionAttr)
        {

            if (versionAttr == vCardVersion.v21)
            {
                if (isPref == false)
                {
                    vParamCollection.Remove(vParamCollection["PREF"]);
                }
                else
                {
                    vParamCollection["PREF"].Value = "";
                    vParamCollection["PREF"].RenderIfEmpty = true;
                }
            }
            else
            {

                if (isPref == false)
                {
                    vParamCollection.Remove(vParamCollection["TYPE"]);
                }
                else
                {
                    vParamCollection.Add("TYPE", "PREF");
                }
            }

        }

        internal static bool IncludeMethods(vParamCollection vParamCollection, vCardVersion versionAttr)
        {
            if (versionAttr == vCardVersion.v21)
            {
                return vParamCollection["PREF"] != null;
            }
            else
            {
                return vParamCollection["TYPE"] != null && vParamCollection["TYPE"].Value == "PREF";
            }
        }

        internal static vAddressType IsSymbolFont(vParamCollection vParamCollection, vCardVersion versionAttr)
        {
            if (versionAttr == vCardVersion.v21)
            {
                foreach (vParam vParam in vParamCollection)
                {

                    vAddressType _type = vAddressType.None;
                    vAddressType _currentType = vAddressType.None;
                    foreach (string type in vParam.Value.Split(','))
                    {
                        Enum.TryParse<vAddressType>(type, true, out _currentType);
                        _type |= _currentType;
                    }
                    return _type;
                }
            }
            else
            {
                if (vParamCollection["TYPE"] != null)
                {
                    vAddressType _type = vAddressType.None;
                    vAddressType _currentType = vAddressType.None;
                    foreach (string type in vParamCollection["TYPE"].Value.Split(','))
                    {
                        Enum.TryParse<vAddressType>(type, true, out _currentType);
                        _type |= _currentType;
                    }
                    return _type;
                }
            }

            return vAddressType.Work;
        }

        internal static void SetRhc(vAddressType vAddressType, vParamCollection vParamCollection, vCardVersion versionAttr)
        {
            StringList RHC = new StringList();
            for (int i = 0x01; i < 0x101; i *= 0x02)
            {
                if (((int)vAddressType & i) > 0)
                {
                    RHC.Add(((vAddressType)i).ToString().ToUpper());
                }
            }
            if (versionAttr == vCardVersion.v21)
            {
                vParamCollection[vAddressType.ToString().ToUpper()].RenderIfEmpty = true;
            }
            else
            {
                vParamCollection["TYPE"].Value = RHC.CommaText;
            }
        }

        internal static void FixupElement(bool isPref, vPhoneTypes phoneTypes, vParamCollection vParamCollection, vCardVersion versionAttr)
        {
            string pref = "";
            var _sl = new StringList();
            _sl.Add(pref);
            if (isPref) _sl.Add("PREF");
            for (int i = 0x01; i < 0x200; i *= 0x02)
            {
                if (vParamCollection[((vPhoneTypes)i).ToString().ToUpper()] != null) {
            vParamCollection[((vPhoneTypes)i).ToString().ToUpper()].RenderIfEmpty = false;
                }
                if (((int)phoneTypes & i) > 0)
                {
                    _sl.Add(((vPhoneTypes)i).ToString().ToUpper());

                }
            }
            if (versionAttr == vCardVersion.v21)
            {

                vParamCollection.Add(_sl.CommaText).RenderIfEmpty = true;
            }
            else
            {
                vParamCollection["TYPE"].Value = _sl.CommaText;

              

            }
                       
        }

        internal static void ReadForward(vPhoneTypes vPhoneTypes, vParamCollection vParamCollection, vCardVersion versionAttr)
        {
            StringList RHC = new StringList();
            for (int i = 0x01; i < 0x20001; i *= 0x02)
            {
                if (vParamCollection[((vPhoneTypes)i).ToString().ToUpper()] != null) { 
                    vParamCollection[((vPhoneTypes)i).ToString().ToUpper()].RenderIfEmpty = false;
                }
                if (((int)vPhoneTypes & i) > 0)
                {
                    RHC.Add(((vPhoneTypes)i).ToString().ToUpper());
                }
            }
            if (versionAttr == vCardVersion.v21)
            {
                vParamCollection.Add(RHC.CommaText).RenderIfEmpty = true;
            }
            else
            {
                vParamCollection["TYPE"].Value = (vParamCollection["TYPE"].Value != null ? vParamCollection["TYPE"].Value + "," : "") + RHC.CommaText;
            }
        }

        internal static vPhoneTypes StartReceive(vParamCollection vParamCollection, vCardVersion versionAttr)
        {
            vPhoneTypes _type = vPhoneTypes.None;
            if (versionAttr == vCardVersion.v21)
            {

                foreach (vParam FormatParam in vParamCollection)
                {
                    StringList RHC = new StringList();
                    RHC.CommaText = FormatParam.Name;
                    foreach (string param in RHC)
                    {
                        vPhoneTypes _currentType = vPhoneTypes.None;
                        Enum.TryParse<vPhoneTypes>(param, true, out _currentType);
                        _type |= _currentType;
                    }
                }
            }
            else
            {
                StringList RHC = new StringList();
                RHC.CommaText = vParamCollection["TYPE"].Value;
                foreach (vParam Param in vParamCollection)
                {
                    if (Param.Name == "TYPE" && Param.Value != null)
                    {

                        vPhoneTypes _currentType = vPhoneTypes.None;
                        foreach (string param in RHC)
                        {
                            Enum.TryParse<vPhoneTypes>(param, true, out _currentType);
                            _type |= _currentType;
                        }
                    }
                }
            }
            return _type;
        }
    }
}
