using UnityEngine;

namespace Miraren
{
    public partial class SkyAssetPrefab
    {
    }
}
