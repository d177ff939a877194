/*
 * Caches one material per shader name. Get builds the material on the first request and throws
 * ArgumentException if the shader cannot be found. Dispose destroys every cached material through
 * GraphicsUtils and empties the cache, so a later Get builds fresh materials.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.PostProcessing
{
    public sealed class MaterialFactory : IDisposable
    {
        Dictionary<string, Material> m_Materials;

        public MaterialFactory()
        {
            m_Materials = new Dictionary<string, Material>();
        }

        public Material Get(string shaderName)
        {
            Material material;

            // Repeated names return the same instance, so callers share and must not destroy it
            // themselves.
            if (!m_Materials.TryGetValue(shaderName, out material))
            {
                Shader shader = Shader.Find(shaderName);

                if (shader == null)
                    throw new ArgumentException(string.Format("Shader not found ({0})", shaderName));

                // The name keeps only the part after the last slash: "Hidden/Foo/Bar" becomes
                // "PostFX - Bar". A name with no slash gives LastIndexOf -1, so the whole name is
                // used. DontSave keeps the material out of saved scenes, so it has to be destroyed
                // explicitly, which Dispose does.
                material = new Material(shader)
                {
                    name = string.Format(
                        "PostFX - {0}",
                        shaderName.Substring(shaderName.LastIndexOf("/") + 1)
                        ),
                    hideFlags = HideFlags.DontSave
                };

                m_Materials.Add(shaderName, material);
            }

            return material;
        }

        public void Dispose()
        {
            var e = m_Materials.GetEnumerator();

            while (e.MoveNext())
            {
                var material = e.Current.Value;
                GraphicsUtils.Destroy(material);
            }

            // Clearing after destruction stops Get from returning destroyed materials.
            m_Materials.Clear();
        }
    }
}
