/*
 * Emits particles from points spread evenly over a mesh surface, taken from a MeshFilter or else a
 * MeshCollider. Awake builds running totals of triangle area. Each Simulate adds a fractional
 * particle count, emits the whole part and moves the new particles onto area-weighted random
 * triangles in world space. Update only places particles, while the public Simulate also steps the
 * base emitter.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleEmitter))]
[AddComponentMenu("Particles/Custom Mesh Particle Emitter")]
public class CustomMeshParticleEmitter : MonoBehaviour
{
	public MeshFilter m_meshLink = null;
	public MeshCollider m_colliderLink = null;
	public float m_unitArea = 0;
	
	protected Mesh m_mesh;
	protected float m_totalArea = 0;
	protected float[] m_cumulativeArea;
	protected ParticleEmitter m_emitter;
	protected float m_particlesToEmit;
	
	public bool m_emit = true;

	public void Simulate(float deltaTime)
	{
		Simulate( deltaTime, true );
	}
	
	void Awake()
	{
		m_emitter = GetComponent<ParticleEmitter>();
	
		if (m_meshLink != null)
			m_mesh = m_meshLink.mesh;
		else if (m_colliderLink != null)
			m_mesh = m_colliderLink.sharedMesh;
		
		if (m_mesh == null)
		{
			Debug.LogWarning("Null mesh!", gameObject);
			return;
		}
	
		// Holds one slot per triangle with the area sum up to and including it: areas 2, 1 and 3
		// give 2, 3, 6 and a total of 6.
		m_cumulativeArea = new float[ m_mesh.triangles.Length / 3 ];		
		
		for (int i = 0; i < m_mesh.triangles.Length; i += 3)
		{
			Vector3 a = m_mesh.vertices[ m_mesh.triangles[i] ];
			Vector3 b = m_mesh.vertices[ m_mesh.triangles[i + 1] ];
			Vector3 c = m_mesh.vertices[ m_mesh.triangles[i + 2] ];
			
			float area = Mathfx.TriangleArea(a, b, c);
			
			m_totalArea += area;
			m_cumulativeArea[ i / 3 ] = m_totalArea;
		}
	}
	
	void Update()
	{
		Simulate( Time.deltaTime, false );
	}
	
	protected void Simulate(float deltaTime, bool simEmitter)
	{
		if (m_emit)
		{
			if (m_mesh == null)
			{
				if (m_meshLink != null)
					m_mesh = m_meshLink.mesh;
				else if (m_colliderLink != null)
					m_mesh = m_colliderLink.sharedMesh;
				
				if (m_mesh == null)
				{	
					Debug.LogWarning( "Mesh Unrecoverable! Particles will not be emitted", this );
					return;
				}
				Awake();	// builds the area table for the mesh found late
			}
	
			// With a unit area set, the rate scales with surface size: a total of 4 with a unit of
			// 2 doubles it.
			if (m_unitArea != 0)
				m_particlesToEmit += ( deltaTime * Random.Range(m_emitter.minEmission, m_emitter.maxEmission) * (m_totalArea / m_unitArea) );
			else
				m_particlesToEmit += ( deltaTime * Random.Range(m_emitter.minEmission, m_emitter.maxEmission) );
			
			// Fractions carry over between frames: at 10 per second and 0.016 s frames, one
			// particle goes out on the seventh frame, leaving 0.12.
			int particlesToEmit = Mathf.FloorToInt( m_particlesToEmit );
			m_particlesToEmit -= particlesToEmit;
			m_emitter.Emit( particlesToEmit );
			
			Particle[] particles = m_emitter.particles;
	
			// The newly emitted particles are taken to be the last entries, and only those are
			// repositioned.
			for (int i = particles.Length - particlesToEmit; i < particles.Length; i++)
			{
				int triIndex = RandomTriangleIndex();
				
				particles[i].position = Randomx.PointInTriangle(
					m_mesh.vertices[ m_mesh.triangles[ triIndex * 3 ] ],
					m_mesh.vertices[ m_mesh.triangles[ triIndex * 3 + 1] ],
					m_mesh.vertices[ m_mesh.triangles[ triIndex * 3 + 2 ] ] );
				
				// Triangle points are in mesh-local space, so they are moved into world space
				// here.
				particles[i].position = transform.TransformPoint( particles[i].position );
			}
			
			m_emitter.particles = particles;
		}
		
		if (simEmitter)
			m_emitter.Simulate( deltaTime );
	}
	
	// Binary search for appropriate triangle in respect to area
	int RandomTriangleIndex()
	{
		// Picks the first triangle whose running total reaches a random slot, so each triangle is
		// chosen in proportion to its area. For totals 1 and 4 with a slot of 2.5, mid 1 has 4 >=
		// 2.5 and 1 < 2.5, so it returns 1.
		float areaSlot = Random.Range(0, m_totalArea);
		
		int begin = 0;
		int end = m_cumulativeArea.Length;
		int mid = (end - begin) / 2 + begin;
		while (true)
		{
			if (m_cumulativeArea[mid] >= areaSlot)
			{
				if (mid == 0 || m_cumulativeArea[mid - 1] < areaSlot)
					return mid;
				else
				{	
					end = mid;
					mid = (end - begin) / 2 + begin;
				}
			}
			else
			{	
				begin = mid;
				mid = (end - begin) / 2 + begin;
			}
		}
	}
}
