/*
 * Array helpers that tolerate null: every method returns an empty result for null input instead of
 * null, and element casts throw when an element has the wrong type.
 */
namespace ElteLix.Administrator {
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    public static class ObjectArrayHelper {
        /// <summary>
        /// Array.AsReadOnly wraps the array rather than copying it, so later changes to the array
        /// show through the collection.
        /// </summary>
        public static ReadOnlyCollection<TArray> ArrayToReadOnlyCollection<TArray>(TArray[] array) {
            if (array != null) {
                return Array.AsReadOnly<TArray>(array);
            }
            return new ReadOnlyCollection<TArray>(new TArray[0]);
        }

        /// <summary>
        /// Array.CopyTo converts each element to TDest and throws if one cannot be stored there.
        /// </summary>
        private static TDest[] ChangeArray<TSource, TDest>(TSource[] sourceArray) {
            TDest[] array = new TDest[(sourceArray != null) ? sourceArray.Length : 0];
            if (sourceArray != null) {
                sourceArray.CopyTo(array, 0);
            }
            return array;
        }

        public static TDerived[] ConvertArray<TBase, TDerived>(TBase[] array) where TDerived: TBase {
            if (array == null) {
                return new TDerived[0];
            }
            return Array.ConvertAll<TBase, TDerived>(array, delegate (TBase obj) {
                return (TDerived) obj;
            });
        }

        /// <summary>
        /// Each element must be a boxed int; a null or any other type throws during unboxing.
        /// </summary>
        public static int[] ObjectArrayToIntegerArray(object[] array) {
            if (array == null) {
                return new int[0];
            }
            int[] numArray = new int[array.Length];
            for (int i = 0; i < array.Length; i++) {
                numArray[i] = (int) array[i];
            }
            return numArray;
        }

        /// <summary>
        /// Null elements stay null, and any element that is not a string throws
        /// InvalidCastException.
        /// </summary>
        public static string[] ObjectArrayToStringArray(object[] array) {
            if (array == null) {
                return new string[0];
            }
            string[] strArray = new string[array.Length];
            for (int i = 0; i < array.Length; i++) {
                strArray[i] = (string) array[i];
            }
            return strArray;
        }

        /// <summary>
        /// Copies into a new array, so later changes to the collection do not affect the result.
        /// </summary>
        public static TArray[] ReadOnlyCollectionToArray<TArray>(ReadOnlyCollection<TArray> collection) {
            TArray[] array = new TArray[(collection != null) ? collection.Count : 0];
            if (collection != null) {
                collection.CopyTo(array, 0);
            }
            return array;
        }
    }
}
