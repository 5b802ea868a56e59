using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class NoiseController : MonoBehaviour
{
    //====create this two vars then drag the shader
    public Shader _noiseShader;
    private Material _noiseMat;
    //====

    public float _noiseScale = 100f;
    public Color _noiseColor = Color.white;
    [Range(0, 1)]
    public float _noiseLevel = 0.1f;
    [Range(1, 4)]
    public int _noiseTextureDownsample = 4;

    /// <summary>
    /// Created lazily. It stays null when no shader is assigned, and then the image passes through
    /// unchanged.
    /// </summary>
    private Material noiseMat
    {
        get
        {
            if (_noiseMat == null)
            {
                _noiseMat = createMaterial();
            }
            return _noiseMat;
        }
    }

    //static method use ower scale and color generate texture
    public static Texture generatePerlineNoise(int texWidth, int texHeight, float scale, Vector2 shift, Color noiseColor)
    {
        // x is divided by texHeight, not texWidth, so the noise scale is the same along both axes.
        // A 480x270 texture with a scale of 100 spans x from 0 to 177.7.
        Color[] colors = new Color[texWidth * texHeight];
        for (int y = 0; y < texHeight; y++)
        {
            for (int x = 0; x < texWidth; x++)
            {
                float xCoord = (float)x / texHeight * scale + shift.x;
                float yCoord = (float)y / texHeight * scale + shift.y;
                float sample = Mathf.PerlinNoise(xCoord, yCoord);
                colors[y * texWidth + x] = noiseColor * sample;
            }
        }
        Texture2D noiseTex = new Texture2D(texWidth, texHeight);
        noiseTex.SetPixels(colors);
        noiseTex.Apply();
        return noiseTex;
    }

    private void OnEnable()
    {
    }

    //destroy material in desable 
    private void OnDisable()
    {
        if (_noiseMat != null)
        {
            // DestroyImmediate is used because the component also runs in edit mode, where Destroy
            // is not allowed. The noise texture is the material's own, so it goes with it.
            DestroyImmediate(_noiseMat.GetTexture("_NoiseTex"));
            DestroyImmediate(_noiseMat);
        }

        _noiseMat = null;
    }

    private void OnRenderImage(RenderTexture srcTexture, RenderTexture dstTexture)
    {
        if (noiseMat != null)
        {
            //we use _params xy to pass random offset then sample in noiseTex to dis rondom
            noiseMat.SetVector("_params", new Vector4(Random.value, Random.value, _noiseLevel, 0));
            Graphics.Blit(srcTexture, dstTexture, noiseMat);
        }
        else
        {
            Graphics.Blit(srcTexture, dstTexture);
        }
    }

    //function called when value change in editor
    private void OnValidate()
    {
        updateMaterial();
    }

    private Material createMaterial()
    {
        if (_noiseShader != null)
        {
            Material material = new Material(_noiseShader);
            // The texture size follows the screen size at creation time, so a resolution change
            // needs the material to be rebuilt.
            material.SetTexture("_NoiseTex", generatePerlineNoise(Screen.width / _noiseTextureDownsample, Screen.height / _noiseTextureDownsample, _noiseScale, Vector2.zero, _noiseColor));
            return material;
        }
        return null;
    }

    //because we need change shader to update noise shader variable
    private void updateMaterial()
    {
        // Any change in the inspector rebuilds the material and the texture, so the new scale or
        // color takes effect.
        if (_noiseMat != null)
        {
            DestroyImmediate(_noiseMat.GetTexture("_NoiseTex"));
            DestroyImmediate(_noiseMat);
        }
        _noiseMat = createMaterial();
    }
}
