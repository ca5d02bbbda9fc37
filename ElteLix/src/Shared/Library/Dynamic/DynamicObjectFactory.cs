/*
 * Builds and caches runtime classes derived from DynamicObject, each with one public field per
 * name and type in a DynamicObjectPropertyCollection. GetDynamicObjectType wraps the collection in
 * a DynamicObjectSignature and looks it up in a dictionary shared by all callers, guarded by a
 * reader/writer lock. Only on a miss does it emit a new type into the single in-memory module.
 * GetDynamicObject goes through the same cache and then instantiates the type, so equal property
 * lists share one generated class.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using System.Collections.ObjectModel;
using System.Threading;

namespace ElteLix.Shared.Library.Dynamic
{
	public class DynamicObjectFactory
	{
		public static readonly DynamicObjectFactory Instance = new DynamicObjectFactory();

		private ModuleBuilder module;
		private Dictionary<DynamicObjectFactory.DynamicObjectSignature, Type> dynamicObjects;
		private ReaderWriterLock rwLock;

		private DynamicObjectFactory()
		{
			AssemblyName assemblyName = new AssemblyName("DynamicObjects");
			// Run access means the generated assembly can be executed but not saved to disk.
			AssemblyBuilder assemblyBuilder = AppDomain.CurrentDomain.DefineDynamicAssembly(assemblyName, AssemblyBuilderAccess.Run);
			this.module = assemblyBuilder.DefineDynamicModule("DynamicObjects");
			this.dynamicObjects = new Dictionary<DynamicObjectFactory.DynamicObjectSignature, Type>();
			this.rwLock = new ReaderWriterLock();
		}

		public Type GetDynamicObjectType(DynamicObjectPropertyCollection dynamicObjectPropertyCollection)
		{
			DynamicObjectFactory.DynamicObjectSignature dynamicObjectSignature = new DynamicObjectFactory.DynamicObjectSignature(dynamicObjectPropertyCollection);
			Type type;

			this.rwLock.AcquireReaderLock(Timeout.Infinite);
			try
			{
				if (!this.dynamicObjects.TryGetValue(dynamicObjectSignature, out type))
				{
					// UpgradeToWriterLock can release the reader lock while it waits, so another
					// thread may have added the same signature in the meantime. The second lookup
					// below catches that case and avoids building two types for one signature.
					LockCookie lockCookie = this.rwLock.UpgradeToWriterLock(Timeout.Infinite);
					try
					{
						if (!this.dynamicObjects.TryGetValue(dynamicObjectSignature, out type))
						{
							type = this.BuildDynamicObjectType(dynamicObjectSignature);
							this.dynamicObjects.Add(dynamicObjectSignature, type);
						}
					}
					finally
					{
						// Downgrading restores the reader lock taken above, so the outer finally
						// can release it.
						this.rwLock.DowngradeFromWriterLock(ref lockCookie);
					}
				}
			}
			finally
			{
				this.rwLock.ReleaseReaderLock();
			}

			return type;
		}

		public DynamicObject GetDynamicObject(DynamicObjectPropertyCollection dynamicObjectPropertyCollection)
		{
			Type dynamicObjectType = this.GetDynamicObjectType(dynamicObjectPropertyCollection);
			return (DynamicObject)Activator.CreateInstance(dynamicObjectType);
		}

		private Type BuildDynamicObjectType(DynamicObjectFactory.DynamicObjectSignature dynamicObjectSignature)
		{
			// A fresh GUID in the name keeps every generated type's name unique within the shared
			// module.
			TypeBuilder typeBuilder = this.module.DefineType("DynamicObject_" + Guid.NewGuid().ToString(), TypeAttributes.Public | TypeAttributes.Class, typeof(DynamicObject));
			{
				IEnumerable<FieldInfo> fields = this.GenerateFields(typeBuilder, dynamicObjectSignature.DynamicProperties);
				this.GenerateEquals(typeBuilder, fields);
				this.GenerateGetHashCode(typeBuilder, fields);
			}

			return typeBuilder.CreateType();
		}

		private IEnumerable<FieldInfo> GenerateFields(TypeBuilder typeBuilder, IEnumerable<DynamicObjectProperty> dynamicObjectProperties)
		{
			List<FieldInfo> fields = new List<FieldInfo>();
			foreach (var dynamicProperty in dynamicObjectProperties)
			{
				FieldBuilder fieldBuilder = typeBuilder.DefineField(dynamicProperty.Name, dynamicProperty.Type, FieldAttributes.Public);
				fields.Add(fieldBuilder);
			}

			return fields;
		}

		private void GenerateEquals(TypeBuilder typeBuilder, IEnumerable<FieldInfo> fields)
		{
		}

		private void GenerateGetHashCode(TypeBuilder typeBuilder, IEnumerable<FieldInfo> fields)
		{
		}

		internal class DynamicObjectSignature : IEquatable<DynamicObjectFactory.DynamicObjectSignature>
		{
			/// <summary>
			/// The caller's collection is held by reference while the hash is fixed at
			/// construction, so changing the collection afterwards makes Equals and GetHashCode
			/// disagree.
			/// </summary>
			private DynamicObjectPropertyCollection dynamicObjectPropertyCollection;
			private int hashCode;

			public DynamicObjectSignature(DynamicObjectPropertyCollection dynamicObjectPropertyCollection)
			{
				this.dynamicObjectPropertyCollection = dynamicObjectPropertyCollection;

				// The hash is the XOR of the property hashes, computed once. XOR ignores order, so
				// [A:int, B:string] and [B:string, A:int] hash alike, yet Equals compares by
				// position and keeps them apart; two entries with the same hash cancel out.
				this.hashCode = 0;
				foreach (var dynamicProperty in dynamicObjectPropertyCollection)
				{
					this.hashCode = this.hashCode ^ dynamicProperty.GetHashCode();
				}
			}

			public override int GetHashCode()
			{
				return this.hashCode;
			}

			public override bool Equals(object obj)
			{
				return this.Equals(obj as DynamicObjectFactory.DynamicObjectSignature);
			}

			public ReadOnlyCollection<DynamicObjectProperty> DynamicProperties
			{
				get
				{
					return new ReadOnlyCollection<DynamicObjectProperty>(this.dynamicObjectPropertyCollection);
				}
			}

			public bool Equals(DynamicObjectFactory.DynamicObjectSignature other)
			{
				if (other == null || other.DynamicProperties.Count != this.DynamicProperties.Count)
					return false;

				for (int i = 0; i < this.DynamicProperties.Count; i++)
				{
					if (!this.DynamicProperties[i].Equals(other.DynamicProperties[i]))
						return false;
				}

				return true;
			}
		}
	}
}
