/*
 * Shows a texture cropped around its center to the aspect ratio of the Image's rect.
 * SetAdjustTexture finds the largest centered region of the source with that ratio and copies its
 * pixels into a new texture. It then frees the previous crop and its sprite and builds a sprite
 * from the result. AdjustImage instead resizes the rect so the cropped texture covers a given mask
 * size. Image and RectTransform are looked up on first use.
 */
using UnityEngine;
using UnityEngine.UI;

namespace System.Utils
{
    [AddComponentMenu("UI/Tools/ImageAdaptiveCropper")]
    [RequireComponent(typeof(Image))]
    public class ImageAdaptiveCropper : MonoBehaviour
    {
        [SerializeField]
        private Image _image;
        private RectTransform _rectTransform;
        private Texture2D _texture2D;

        public Image Image
        {
            get
            {
                if (_image == null)
                {
                    _image = GetComponent<Image>();
                }
                return _image;
            }
        }
        private RectTransform RectTransform
        {
            get
            {
                if (_rectTransform == null)
                {
                    _rectTransform = Image.transform as RectTransform;
                }
                return _rectTransform;
            }
        }
        public Texture2D Texture2D => _texture2D;
        /// <summary>
        /// 设置图片
        /// </summary>
        /// <param name="texture">需要裁剪的图片</param>
        public void SetAdjustTexture(Texture2D texture)
        {
            if (texture == null)
            {
                return;
            }
            var maskSize = RectTransform.sizeDelta;
            // A zero-sized rect has no aspect ratio, so the image is left unchanged.
            if (maskSize.x == 0 || maskSize.y == 0)
            {
                return;
            }
            float width = Mathf.Abs(maskSize.x);
            float height = Mathf.Abs(maskSize.y);
            int oHeight = texture.height;
            int oWidth = texture.width;
            float newWidth = 0, newHeight = 0;
            // When the rect is wider than the texture, the crop keeps full width and reduces
            // height. Example: a 200x100 rect on a 400x400 texture gives newHeight 200 and
            // newWidth 400, a 400x200 crop at offset (0, 100). newWidth equals oWidth up to float
            // rounding, so the check below only rescales a rounding overshoot.
            if (width / height > oWidth * 1.0f / oHeight)
            {
                newHeight = oWidth * (height / width);
                newWidth = newHeight * (width / height);
                if (newWidth > oWidth)
                {
                    float scale = newWidth / oWidth;
                    newWidth = oWidth;
                    newHeight /= scale;
                }
            }
            else
            {
                // Otherwise the crop keeps full height. Example: a 100x200 rect on a 400x400
                // texture gives a 200x400 crop at offset (100, 0).
                newWidth = oHeight * (width / height);
                newHeight = newWidth * (height / width);

                if (newHeight > oHeight)
                {
                    float scale = newHeight / oHeight;
                    newHeight = oHeight;
                    newWidth /= scale;
                }
            }

            int offsetX = Mathf.FloorToInt((oWidth - newWidth) * .5f);
            int offsetY = Mathf.FloorToInt((oHeight - newHeight) * .5f);

            var newTexture2D = TextureCutOut(texture, offsetX, offsetY, newWidth, newHeight);
            // The last crop's texture and sprite are freed before the new ones replace them.
            if (_texture2D != null)
            {
                // A sprite set through SetTexture is not built from the crop, so it is left alive.
                if (Image.sprite != null && Image.sprite.texture == _texture2D)
                {
                    Destroy(Image.sprite);
                }
                Destroy(_texture2D);
            }
            _texture2D = newTexture2D;
            Image.sprite = Sprite.Create(_texture2D, new Rect(0, 0, _texture2D.width, _texture2D.height), new Vector2(0.5f, 0.5f));
        }

        public void SetTexture(Sprite sprite)
        {
            Image.sprite = sprite;
        }

        public void SetTextureAndAdjust(Sprite texture, Vector2 maskSize)
        {
            SetTexture(texture);
        }
        /// <summary>
        /// 校准图片
        /// </summary>
        public void AdjustImage(Vector2 maskSize)
        {
            var size = maskSize;
            if (size.x == 0 || size.y == 0)
            {
                return;
            }
            float width = Mathf.Abs(size.x);
            float height = Mathf.Abs(size.y);

            // Needs SetAdjustTexture to have run first, because it reads the last crop's size.
            int oHeight = _texture2D.height;
            float ratio = _texture2D.width * 1.0f / oHeight;
            // Wider masks match width and let height overflow. Example: a 300x100 mask with a 2:1
            // crop gives 300x150, and a 100x100 mask gives 200x100.
            if (width / height > ratio)
            {
                RectTransform.sizeDelta = new Vector2(width, width / ratio);
            }
            else
            {
                RectTransform.sizeDelta = new Vector2(height * ratio, height);
            }
            RectTransform.anchoredPosition = Vector2.zero;
        }
        private Texture2D TextureCutOut(Texture2D originalTexture, int offsetX, int offsetY, float originalWidth, float originalHeight)
        {
            // Sizes round up, so a fractional crop gains one extra column or row.
            Texture2D newTexture = new Texture2D(Mathf.CeilToInt(originalWidth), Mathf.CeilToInt(originalHeight));

            Color[] targetColor = originalTexture.GetPixels();

            int width = originalTexture.width;
            int height = originalTexture.height;

            Color[] newColor = new Color[newTexture.width * newTexture.height];

            for (int i = 0; i < newTexture.height; i++)
            {
                for (int j = 0; j < newTexture.width; j++)
                {
                    // Unity textures count rows from the bottom, and GetPixel requires the source
                    // texture to be readable.
                    newColor[i * newTexture.width + j] = originalTexture.GetPixel(j + offsetX, i + offsetY);
                }
            }

            newTexture.SetPixels(newColor);
            newTexture.anisoLevel = 2;
            // Apply uploads the pixels to the GPU; without it the sprite would not show them.
            newTexture.Apply();

            return newTexture;
        }
    }
}
