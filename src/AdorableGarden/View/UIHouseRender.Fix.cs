using System;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public partial class UIHouseRender
    {
        /// <summary>
        /// The last render as a base64 PNG, for sending the house picture to the server; null when
        /// nothing has been rendered.
        /// </summary>
        public string RenderToBase64()
        {
            RenderTexture renderTexture = GetRenderTexture();
            if (renderTexture == null)
            {
                return null;
            }
            var texture = new Texture2D(renderTexture.width, renderTexture.height);
            RenderTexture prevActive = RenderTexture.active;
            RenderTexture.active = renderTexture;
            texture.ReadPixels(new Rect(0, 0, renderTexture.width, renderTexture.height), 0, 0);
            RenderTexture.active = prevActive;
            byte[] png = texture.EncodeToPNG();
            UnityEngine.Object.Destroy(texture);
            return Convert.ToBase64String(png);
        }
    }
}
