/*
 * Asset bundle load operations that a coroutine can yield on: MoveNext keeps the coroutine waiting
 * until IsDone is true, and Current is always null.
 */
using System;
using System.Collections;
using UnityEngine;

namespace AssetBundles
{
	public abstract class AssetBundleLoadOperation : IEnumerator
	{
		public object Current
		{
			get
			{
				return null;
			}
		}
		
		public bool MoveNext()
		{
			return !IsDone();
		}
		
		public void Reset()
		{
		}
		
		abstract public bool Update();
		
		abstract public bool IsDone();
	}

    public abstract class AssetBundleLoadAssetOperation : AssetBundleLoadOperation
    {
        abstract public T GetAsset<T>() where T : UnityEngine.Object;
    }

    /// <summary>
    /// Wraps an object that is already loaded, so it is done at once and Update reports nothing
    /// further to do.
    /// </summary>
    public class AssetBundleLoadAssetOperationSimulation : AssetBundleLoadAssetOperation
    {
        UnityEngine.Object m_SimulatedObject;

        public AssetBundleLoadAssetOperationSimulation(UnityEngine.Object simulatedObject)
        {
            m_SimulatedObject = simulatedObject;
        }

        public override T GetAsset<T>()
        {
            // "as" returns null when the object is not of type T.
            return m_SimulatedObject as T;
        }

        public override bool Update()
        {
            return false;
        }

        public override bool IsDone()
        {
            return true;
        }
    }
}
