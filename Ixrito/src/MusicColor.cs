/*
 * Colours the camera background and the ambient sky from values delivered by two Phaser events,
 * which are subscribed in Start. The floor mode picks which colour channel receives each of the
 * three phase values. Advancing the mode cycles through the enum order and wraps at TOTAL. A
 * separate path reads the audio spectrum into a row of spheres and switches modes when one bin is
 * loud.
 */
using UnityEngine;

using Ixrito.Tools.Phaser;


public class MusicColor : MonoBehaviour
{
	enum MODE
	{
		RGB,
		RBG,
		BGR,
		BRG,
		GRB,
		GBR,


		TOTAL
	};


	[SerializeField]private Camera				_camera;
	[SerializeField]private AudioSource			_source;
	[SerializeField]private AudioProcessor		_processor;

	[SerializeField]private GameObject[]		_g;

	[SerializeField]private Phaser				_phaser;
	[SerializeField]private Phaser				_skyPhaser;

	public int							TotalSamples						=64;
	public int							Visualized							=20;


	private float[]						_samples;
	private Color						_col								=Color.red;
	private Color						_skyColor							=Color.blue;
	private MODE						_floorMode							=MODE.RBG;
	private float						_timeToSample;


	private float						_sampleTime							=0.125f;


	private void Start()
	{
		_phaser.OnPhase					+=PhaseHandler;
		_skyPhaser.OnPhase				+=SkyPhaseHandler;
	}

	private void SetupBand()
	{
		_samples		=new float[TotalSamples];
		TotalSamples	=_samples.Length;
		// These spheres and the sample buffer must exist before UpdateX or SampleBand run.
		_g				=new GameObject[Visualized];

		for(int i=0; i<Visualized; i++)
		{
			_g[i]	=GameObject.CreatePrimitive(PrimitiveType.Sphere);
			_g[i].GetComponent<Renderer>().material.SetColor("_Color", Color.cyan);
			_g[i].transform.position		=new Vector3(i, 0, 0);
		}
	}

	private void SampleBand()
	{
		for(int i=0; i<Visualized; i++)
		{
			Vector3	pos			=new Vector3(_g[i].transform.position.x, _samples[i]*20, _g[i].transform.position.z);
			_g[i].transform.position=pos;
		}
	}

	private void UpdateX()
	{
		_source.GetSpectrumData(_samples, 0, FFTWindow.Hamming);
		
		SampleBand();

		// A value above 0.075 in bin 12 of the Hamming-windowed spectrum advances to the next
		// mode.
		if(_samples[12]>0.075f)
		{
			_floorMode++;
			if(_floorMode==MODE.TOTAL)
			{
				_floorMode=MODE.RGB;
			}
		}
	}

	private void PhaseHandler(float[] phase)
	{
		// The mode letters name the channels that take phase[0], phase[1] and phase[2] in turn;
		// for example, RBG puts phase[1] into blue.
		switch(_floorMode)
		{
			case MODE.RGB:
				_col.r	=phase[0];
				_col.g	=phase[1];
				_col.b	=phase[2];
				break;

			case MODE.RBG:
				_col.r	=phase[0];
				_col.b	=phase[1];
				_col.g	=phase[2];
				break;

			case MODE.GBR:
				_col.g	=phase[0];
				_col.b	=phase[1];
				_col.r	=phase[2];
				break;

			case MODE.GRB:
				_col.g	=phase[0];
				_col.r	=phase[1];
				_col.b	=phase[2];
				break;

			case MODE.BRG:
				_col.b	=phase[0];
				_col.r	=phase[1];
				_col.g	=phase[2];
				break;

			case MODE.BGR:
				_col.b	=phase[0];
				_col.g	=phase[1];
				_col.r	=phase[2];
				break;
		}


		_camera.backgroundColor	=_col;
	}

	private void SkyPhaseHandler(float[] phase)
	{
		float	p;

		p	=phase[0];
		// Example: p of 0.5 gives (1, 0.75, 0.5), and p of -0.5 gives (0.5, 0.25, 0.5).
		if(p>0)
		{
			_skyColor.r				=1.0f;
			_skyColor.g				=0.5f+p/2.0f;
			_skyColor.b				=p;
		}
		else
		{
			_skyColor.r				=1.0f+p;
			_skyColor.g				=0.5f+p/2;
			_skyColor.b				=-p;
		}
		RenderSettings.ambientSkyColor	=_skyColor;
	}

	private void OnShiftColor()
	{
		_floorMode++;
		if(_floorMode==MODE.TOTAL)
		{
			_floorMode=MODE.RGB;
		}
	}
}
