// Example for 001 (DeviceDataLibrary): writes two small measurement files, reads them back and
// exports them to CSV, printing what was read and the start of each CSV line.
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DeviceDataLibrary;

class DeviceDataExample
{
  // A measurement file as the device writes it: 4 absorbance values from 285 nm every 3 nm
  // (scaled by k), one prediction "Protein" = 12.5 k; the device details after it are left zero.
  static string Write( string dir, string name, string model, float k )
  {
    MemoryStream ms = new MemoryStream();
    BinaryWriter w = new BinaryWriter( ms );
    w.Write( (byte)3 );
    w.Write( new DateTime( 2015, 6, 1 ).Ticks - new DateTime( 1601, 1, 1 ).Ticks );
    w.Write( (byte)model.Length ); w.Write( Encoding.ASCII.GetBytes( model ) );
    w.Write( (ushort)100 ); w.Write( (ushort)50 ); w.Write( (ushort)285 ); w.Write( (short)4 );
    foreach ( float c in new[] { 300f, 3f, 0f, 0f } ) w.Write( c );       // pixel-to-wavelength polynomial
    for ( int i = 0; i < 5 * 256; i++ ) w.Write( (float)( i % 256 ) );    // five raw spectra
    for ( int i = 0; i < 4 * 4; i++ ) w.Write( k * ( i % 4 + 1 ) / 10 );   // absorbance, its derivatives, macro
    w.Write( (byte)1 ); w.Write( (byte)7 ); w.Write( Encoding.ASCII.GetBytes( "Protein" ) );
    w.Write( 12.5f * k ); w.Write( 0.9f );
    w.Write( new byte[66] );
    string path = Path.Combine( dir, name );
    File.WriteAllBytes( path, ms.ToArray() );
    return path;
  }

  static void Main()
  {
    string dir = Path.Combine( Path.GetTempPath(), "devicedata-example" );
    Directory.CreateDirectory( dir );
    string[] files = { Write( dir, "a.msr", "Wheat", 1 ), Write( dir, "b.msr", "Barley", 2 ) };

    foreach ( Measurement m in MeasurementDataUtils.LoadMeasurements( files ) )
      Console.WriteLine( "{0}: {1}, {2}, {3} = {4}, absorbance {5}", m.Filename, m.ModelName, m.CreatedDateTime,
        m.ModelPredictionNames[0], m.ModelPredictionValues[0], string.Join( " ", m.AbsorbanceSpectra ) );

    MeasurementDataUtils.Export( Path.Combine( dir, "absorbance.csv" ), 5, files );
    ListView list = new ListView();
    foreach ( string f in files )
      list.Items.Add( new ListViewItem( new[] { f, "", "Measurement" } ) );
    ExportDataUtils.ExportDataEx( ExportDataUtils.ExportType.Measurements, true, "measurements.csv", dir, null, list,
      true, false, 0, false );

    foreach ( string csv in new[] { "absorbance.csv", "measurements.csv" } )
    {
      Console.WriteLine( Path.Combine( dir, csv ) + ":" );
      foreach ( string line in File.ReadAllLines( Path.Combine( dir, csv ) ) )
        Console.WriteLine( "  " + string.Join( ",", line.Split( ',' ).Take( 12 ) ) );
    }
  }
}
