// Stand-in for Unity's UnityEngine (not the real engine): Renderer, Material, ParticleEmitter/Animator/Renderer, GUITexture (plain values, nothing drawn).
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public Vector3 meshSize = Vector3.one;   // stand-in: size of the placeholder mesh, for bounds
		Material[] mMaterials;

		public Material material
		{
			get { return materials[0]; }
			set { materials[0] = value; }
		}
		public Material[] materials
		{
			get { if (mMaterials == null || mMaterials.Length == 0) mMaterials = new Material[] { new Material() }; return mMaterials; }
			set { mMaterials = value; }
		}
		public Bounds bounds
		{
			get
			{
				Vector3 s = Vector3.Scale(meshSize, transform.lossyScale);
				return new Bounds(transform.position, new Vector3(System.Math.Abs(s.x), System.Math.Abs(s.y), System.Math.Abs(s.z)));
			}
		}
	}

	public class Material : Object
	{
		public Texture mainTexture;
		/// <summary>
		/// Both arguments are ignored here; Unity sets the named float on the material's shader.
		/// </summary>
		public void SetFloat(string aName, float aValue) { }
	}

	public class ParticleEmitter : Component
	{
		public bool enabled = true, emit = true;
		public float minEmission = 50f, maxEmission = 50f, minEnergy = 3f, maxEnergy = 3f, minSize = 0.1f, maxSize = 0.1f;
	}

	public class ParticleAnimator : Component
	{
		public Color[] colorAnimation = { Color.white, Color.white, Color.white, Color.white, Color.white };
		public float sizeGrow;
	}

	public class ParticleRenderer : Renderer { }

	public class GUITexture : Behaviour
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
	}
}
