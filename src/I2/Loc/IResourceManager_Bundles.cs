/*
 * Loads an asset of the given type from a bundle path.
 */
using System;

namespace I2.Loc
{
    public interface IResourceManager_Bundles
    {
        UnityEngine.Object LoadFromBundle(string path, Type assetType);
    }
}
