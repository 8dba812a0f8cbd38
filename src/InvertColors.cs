/*
 * Runs each rendered camera frame through the assigned shader, creating the material on the first
 * frame and reusing it after that.
 */
using UnityEngine;

public class InvertColors : MonoBehaviour
{
    public Shader invertedColorShader;
    private Material m_shaderMaterial;

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (m_shaderMaterial == null)
        {
            m_shaderMaterial = new Material(invertedColorShader);
        }
        Graphics.Blit(source, destination, m_shaderMaterial);
    }
}
