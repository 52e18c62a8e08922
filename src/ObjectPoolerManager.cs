/*
 * Holds one ObjectPooler for each kind of piece in public fields, and exposes the last manager to
 * wake as the static Instance. Scene.build fills every ObjectPooler field by reflection and names
 * the prefab after the field without "Pooler", so a new field gets its own pool and prefab kind.
 */
using UnityEngine;

/// <summary>
/// One pool for each kind of track piece, obstacle, pickup and effect.
/// </summary>
public class ObjectPoolerManager : MonoBehaviour {

	public static ObjectPoolerManager Instance;

	public ObjectPooler Road1Pooler;
	public ObjectPooler Road2Pooler;
	public ObjectPooler Bridge1Pooler;
	public ObjectPooler Bridge2Pooler;
	public ObjectPooler CorePooler;
	public ObjectPooler GuildPooler;
	public ObjectPooler Forest2Pooler;
	public ObjectPooler ObsGrass1Pooler;
	public ObjectPooler ObsGrass2Pooler;
	public ObjectPooler ObsForest1Pooler;
	public ObjectPooler ObsForest3Pooler;
	public ObjectPooler ObsForest4Pooler;
	public ObjectPooler ObsForest5Pooler;
	public ObjectPooler ObsForest7Pooler;
	public ObjectPooler Power1Pooler;
	public ObjectPooler Power2Pooler;
	public ObjectPooler Power3Pooler;
	public ObjectPooler Power4Pooler;
	public ObjectPooler CoinPooler;
	public ObjectPooler Fire1Pooler;
	public ObjectPooler Fire2Pooler;

	/// <summary>
	/// AddComponent sends Awake before Scene.build sets the fields, so Instance is the object whose
	/// fields are filled just after.
	/// </summary>
	void Awake () {
		Instance = this;
	}
}
