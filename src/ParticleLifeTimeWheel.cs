/// <summary>
/// A wheel's dust, one per wheel slot of the CarModel, under the same distance rule as the main dust.
/// </summary>
public class ParticleLifeTimeWheel : ParticleLifeTime
{
}
