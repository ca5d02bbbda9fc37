/*
 * Contract for a yes-or-no test on one enum value, given the descriptor context and the enum type.
 */
namespace ElteLix.Administrator.ContextViews.TypeConverters {
    using System;
    using System.ComponentModel;

    public interface IEnumItemPredication {
        Boolean EnumItemPredication(ITypeDescriptorContext context, Type enumType, Enum value);
    }
}
