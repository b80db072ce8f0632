/*
 * Holds one shared set of Android Paint objects for drawing the calendar, one Paint per role such
 * as grid lines, dashed separators, text, backgrounds and filled boxes. The instance is built on
 * the first read of Instance, and later reads return that same object. A static helper measures
 * how tall a text block becomes once wrapped to a given width.
 */
using Android.Graphics;
using Android.Text;

namespace CustomCalendar.Drawing
{
	/// <summary>
	/// This class defines what paints are used for different things on the canvas.
	/// </summary>
	public class PaintCollection
	{
		/// <summary>
		/// Stays null until Instance is first read.
		/// </summary>
		private static PaintCollection instance = null;
		public Paint Stroke;
		public Paint StrokeSeparator;
		public Paint HeaderText;
		public Paint CellText;
		public Paint ContentText;
		public Paint Background;
		public Paint Category;
		public Paint Box;
			
		public static PaintCollection Instance
		{
			get
			{
				// Since each caller gets this one object, changing a Paint's settings affects
				// every later draw that uses it.
				if ( instance == null ) 
				{
					instance = new PaintCollection();
				}
				
				return instance;
			}
		}

		/// <summary>
		/// Intializes every Paint object.
		/// </summary>
		private PaintCollection()
		{
			this.Stroke = new Paint( PaintFlags.AntiAlias );
			this.Stroke.SetStyle( Paint.Style.Stroke );
			this.Stroke.StrokeWidth = 1.3f;
			this.Stroke.StrokeCap = Paint.Cap.Butt;
			this.Stroke.Color = Android.Graphics.Color.Argb( 150, 139, 137, 137 );
			this.Stroke.AntiAlias = true;
			// Blur radius 10 with a 2,2 offset gives grid lines a soft black drop shadow.
			this.Stroke.SetShadowLayer( 10.0f, 2.0f, 2.0f, Android.Graphics.Color.ParseColor( "#000000" ) );
			
			this.StrokeSeparator = new Paint();
			this.StrokeSeparator.SetStyle( Android.Graphics.Paint.Style.Stroke );
			this.StrokeSeparator.Color = Android.Graphics.Color.Argb( 150, 0, 0, 0 );
			this.StrokeSeparator.AntiAlias = true;
									
			// The interval pattern draws 10 units and skips 10 units, repeating; with phase 0 the
			// line starts with a dash.
			this.StrokeSeparator.SetPathEffect( new DashPathEffect( new float[] { 10, 10, 10, 10 }, 0.0f ) );
			
			this.HeaderText = new Paint( PaintFlags.FakeBoldText );
			this.HeaderText.Color = Android.Graphics.Color.ParseColor( "#000000" );
			this.HeaderText.TextSize = 30.0f;
			this.HeaderText.AntiAlias = true;
			this.HeaderText.SetShadowLayer( 5.0f, 2.0f, 2.0f, Android.Graphics.Color.ParseColor( "#DDDDDD" ) );
			
			this.ContentText = new Paint( PaintFlags.FakeBoldText );
			this.ContentText.Color = Color.ParseColor( "#000000" );
			this.ContentText.TextSize = 25.0f;
			this.ContentText.AntiAlias = true;
			this.ContentText.SetShadowLayer( 5.0f, 2.0f, 2.0f, Android.Graphics.Color.ParseColor( "#DDDDDD" ) );
			
			this.CellText = new Paint( PaintFlags.FakeBoldText );
			this.CellText.Color = Android.Graphics.Color.ParseColor( "#000000" );
			this.CellText.TextSize = 40.0f;
			this.CellText.AntiAlias = true;
			
			this.Background = new Paint( PaintFlags.AntiAlias );
			this.Background.Color = Android.Graphics.Color.ParseColor( "#FFFFFF" );
			this.Background.AntiAlias = true;
			this.Background.StrokeWidth = 0.0f;
			
			this.Category = new Paint( PaintFlags.AntiAlias );
			this.Category.Color = Android.Graphics.Color.ParseColor( "#FFFFFF" );
			this.Category.AntiAlias = true;
			this.Category.StrokeWidth = 0.0f;
			
			this.Box = new Paint();
			this.Box.Color = Android.Graphics.Color.ParseColor( "#87ceeb" );
			this.Box.AntiAlias = true;
			this.Box.StrokeWidth = 2.5f;
			this.Box.SetStyle( Paint.Style.Fill );
		}
		
		/// <summary>
		/// Returns the height of the supplied text.
		/// </summary>
		public static int MeasureTextHeight( string text, int width, TextPaint paint )
		{
			// The text wraps at width pixels, with line spacing multiplier 1 and 1 extra pixel per
			// line; includepad true also adds font padding at the top and bottom.
			StaticLayout layout = new StaticLayout( text, paint, width, Layout.Alignment.AlignNormal, 1, 1, true );
		
			// Height covers every wrapped line, so a text that wraps to three lines measures about
			// three line heights.
			return layout.Height;
		}
	}
}
