namespace Zenretia.Nest.IO;

public class JPieceShape
{
	private string surfaceGeometry;

	private string grainLinesGeometry;

	private string mirrorLinesGeometry;

	private JNotch[] notches;

	private JDrillHole[] drillHoles;

	private string sewLinesGeometry;

	private string internalsGeometry;

	private string internalCutsGeometry;

	private JAnnotation[] annotations;

	public string SurfaceGeometry
	{
		get
		{
			return surfaceGeometry;
		}
		set
		{
			surfaceGeometry = value;
		}
	}

	public string GrainLinesGeometry
	{
		get
		{
			return grainLinesGeometry;
		}
		set
		{
			grainLinesGeometry = value;
		}
	}

	public string MirrorLinesGeometry
	{
		get
		{
			return mirrorLinesGeometry;
		}
		set
		{
			mirrorLinesGeometry = value;
		}
	}

	public JNotch[] Notches
	{
		get
		{
			return notches;
		}
		set
		{
			notches = value;
		}
	}

	public JDrillHole[] JDrillHoles
	{
		get
		{
			return drillHoles;
		}
		set
		{
			drillHoles = value;
		}
	}

	public string SewLinesGeometry
	{
		get
		{
			return sewLinesGeometry;
		}
		set
		{
			sewLinesGeometry = value;
		}
	}

	public string InternalsGeometry
	{
		get
		{
			return internalsGeometry;
		}
		set
		{
			internalsGeometry = value;
		}
	}

	public string InternalCutsGeometry
	{
		get
		{
			return internalCutsGeometry;
		}
		set
		{
			internalCutsGeometry = value;
		}
	}

	public JAnnotation[] JAnnotations
	{
		get
		{
			return annotations;
		}
		set
		{
			annotations = value;
		}
	}
}
