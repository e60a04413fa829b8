/*
 * Declares shared types: three enums numbered from 0, a struct of eight string fields and one
 * Decimal field, and two internal enums with menu names.
 */
using System;

namespace CALLAZA.BANKA
{
    public enum PokladnaPohyb
    {
        P,
        V
    }

    public enum ZaokruhlitAko
    {
        Normal,
        Hore,
        Dole
    }

    public enum ZaokruhlitNa
    {
        Standard,
        Desiatniky,
        Patdesiatniky,
        Cele,
        Patcenty
    }

    public struct CALLAZA_s_FHIV
    {
        public string OdberCC;
        public string BaseType;
        public string Typ;
        public string BaseRef;
        public string BaseEntr;
        public Decimal Celkom;
        public string Mena;
        public string TransId;
        public string Date;
    }

    internal enum CALLAZA_e_MenuInfo
    {
        /// <summary>
        /// Members have explicit values, so only these five numbers cast to a named member.
        /// </summary>
        Normal = 78, // 0x0000004E
        Licence = 76, // 0x0000004C
        Extended = 69, // 0x00000045
        LicenceExtended = 88, // 0x00000058
        Upgrade = 85, // 0x00000055
    }

    internal enum CALLAZA_e_MenuStruct
    {
        level,
        type,
        item,
        txt,
        info,
        img,
        beforeitem,
        modul,
        submodul,
        demo,
        /// <summary>
        /// length is 10, the count of members above it; inserting a member before it shifts its
        /// value and the values of those that follow.
        /// </summary>
        length,
    }
}
