/*
 * Drives the program through its windows on the example data and checks the numbers it reports.
 * GoFixture runs GO once, answering the open and save dialogs with a timer. It keeps the graph
 * form, so each ProgramTests case presses a button and reads the report's last line. CloseLast
 * puts the closing test after the rest. UnitTests call SeekStr by reflection and run NormCdf, MCMC
 * and EstDistri directly on small arrays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using AnalDiscriDataMCMC;
using MyRNKISS;
using cmmn;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

// GO on the example data, as a user runs it: both file dialogs answered, then the graph form's buttons
public class GoFixture
{
  public Form1 main = new Form1();
  public DrawGraph cf;
  /// <summary>
  /// A unique temporary path, so separate runs don't share a report.
  /// </summary>
  public string report = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");

  public GoFixture()
  {
    main.Show();
    Field<FileDialog>(main, "openFileDialog1").FileName = Path.GetFullPath("data.txt");
    Field<FileDialog>(main, "saveFileDialog1").FileName = report;
    // Armed before the click, because PerformClick blocks inside the modal dialogs; the timer
    // ticks in their message loop and answers open, then save.
    Accept(2);
    Field<Button>(main, "buttonGO").PerformClick();
    cf = Field<DrawGraph>(main, "cf");
  }
  public static T Field<T>(object o, string name)
  {
    // Reads a non-public instance field declared on the object's own type.
    return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
  }
  // presses the accept (or cancel) button of the next count modal dialogs
  public static void Accept(int count, bool cancel = false)
  {
    var t = new Timer { Interval = 300 };
    t.Tick += (s, e) =>
    {
      // Answers at most one dialog per tick. With Accept(2), the first tick answers one dialog and
      // the second answers the next and stops the timer.
      foreach (Form f in Application.OpenForms)
        if (f.Modal && f.AcceptButton != null)
        {
          count = count - 1;
          if (count == 0) t.Stop();
          (cancel ? f.CancelButton : f.AcceptButton).PerformClick();
          return;
        }
    };
    t.Start();
  }
  public string Report()
  {
    // FileShare.ReadWrite lets the read proceed while the program still holds the report open;
    // dropping \r lets expected text use \n alone.
    using (var r = new StreamReader(new FileStream(report, FileMode.Open, FileAccess.Read, FileShare.ReadWrite), Encoding.GetEncoding("shift-jis")))
      return r.ReadToEnd().Replace("\r", "");
  }
  public string Press(string button)
  {
    ((Button)cf.Controls[button]).PerformClick();
    // TrimEnd drops the trailing newline, so the last element is the newest line.
    var lines = Report().TrimEnd().Split('\n');
    return lines[lines.Length - 1].Trim();
  }
}

// Close runs last: under Mono, Application.Exit ends every later message loop of the process
public class CloseLast : ITestCaseOrderer
{
  public IEnumerable<T> OrderTestCases<T>(IEnumerable<T> cases) where T : ITestCase
  {
    // false sorts before true, and OrderBy is stable, so the other tests keep their order.
    return cases.OrderBy(c => c.TestMethod.Method.Name == "CloseEndsTheProgram");
  }
}

[TestCaseOrderer("CloseLast", "Tests")]
public class ProgramTests : IClassFixture<GoFixture>
{
  GoFixture go;
  /// <summary>
  /// xUnit shares one fixture across the class, so GO runs only once.
  /// </summary>
  public ProgramTests(GoFixture go) { this.go = go; }

  static double[] Interval(string line)
  {
    // "NAME: median = m, 95% interval = a - b, k-width = k"
    var p = line.Split(new[] { "= ", ", ", " - " }, StringSplitOptions.None);
    // For "PSE: median = 100.1, 95% interval = 98.5 - 101.9, k-width = 0.2", the pieces are "PSE:
    // median ", "100.1", "95% interval ", "98.5", "101.9", so indices 3 and 4 hold the ends.
    return new[] { double.Parse(p[3]), double.Parse(p[4]) };
  }

  [Fact]
  public void GoWritesDataAndAcceptanceRates()
  {
    var r = go.Report();
    Assert.Contains("     70    130      1", r);
    // 22 is the length of the prefix; splitting the rest gives the mu rate, then the sgm rate.
    var rates = r.Substring(r.IndexOf("acceptance rate: mu = ") + 22).Split(new[] { ", sgm = ", "\n" }, StringSplitOptions.None);
    Assert.InRange(double.Parse(rates[0]), 0.2, 0.6);
    Assert.InRange(double.Parse(rates[1]), 0.2, 0.6);
  }

  [Fact]
  public void GoAgainAfterCancelSkipsEmptyLines()
  {
    var data = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
    // Inserts an empty line, yet 70 trials are still expected.
    File.WriteAllText(data, File.ReadAllText("data.txt").Replace("\n2 80 0", "\n\n2 80 0"));
    var f = new Form1();
    f.Show();
    GoFixture.Field<FileDialog>(f, "openFileDialog1").FileName = data;
    GoFixture.Field<FileDialog>(f, "saveFileDialog1").FileName = data + ".report";
    var button = GoFixture.Field<Button>(f, "buttonGO");
    // The first GO is cancelled at its first dialog and must leave the button enabled; the second
    // accepts both dialogs.
    GoFixture.Accept(1, true);
    button.PerformClick();
    Assert.True(button.Enabled);
    GoFixture.Accept(2);
    button.PerformClick();
    Assert.Equal(70, Globals.DataCount);
  }

  [Fact]
  public void PseIntervalHoldsTrueMu()
  {
    var ci = Interval(go.Press("buttonPSE"));
    Assert.InRange(100.0, ci[0], ci[1]);
    Assert.Equal(new Size(go.cf.pw, go.cf.ph), ((PictureBox)go.cf.Controls["pictureBox1"]).Image.Size);
  }

  [Fact]
  public void JndIntervalHoldsTrueJnd()
  {
    var ci = Interval(go.Press("buttonJND"));
    Assert.InRange(0.6745 * 15, ci[0], ci[1]);
  }

  [Fact]
  public void PfTableMatchesData()
  {
    go.Press("buttonPF");
    Assert.Contains("     70     10      0\n     80     10    0.1\n     90     10    0.2\n    100     10    0.6\n    110     10    0.7\n    120     10      1\n    130     10      1", go.Report());
  }

  [Fact]
  public void EmptyKWidthIsRefused()
  {
    var box = go.cf.Controls["textBoxKWidth"];
    var kw = box.Text;
    var before = go.Report();
    box.Text = "";
    // Dismisses the message box; the valid width is put back afterward for the other tests.
    GoFixture.Accept(1);
    go.Press("buttonPSE");
    box.Text = kw;
    Assert.Equal(before, go.Report());
  }

  [Fact]
  public void SaveWritesTheGraph()
  {
    var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".bmp");
    // PF first, so there is a graph to save.
    go.Press("buttonPF");
    GoFixture.Field<FileDialog>(go.cf, "saveFileDialog1").FileName = file;
    GoFixture.Accept(2);
    go.Press("buttonSave");
    using (var img = Image.FromFile(file))
      Assert.Equal(new Size(go.cf.pw, go.cf.ph), img.Size);
  }

  [Fact]
  public void CloseEndsTheProgram()
  {
    go.Press("buttonClose");
    Assert.False(go.cf.Visible);
    Assert.False(go.main.Visible);
  }
}

public unsafe class UnitTests
{
  [Fact]
  public void SeekStrSplitsOnAllDelimiters()
  {
    var seek = typeof(Form1).GetMethod("SeekStr", BindingFlags.NonPublic | BindingFlags.Instance);
    var f = new Form1();
    // Single space, double space, tab, comma and ideographic space; index 1 is the second field,
    // and a missing field gives "".
    foreach (var line in new[] { "a 1.5  0", "a\t1.5\t0", "a,1.5,0", "a\u30001.5\u30000" })
      Assert.Equal("1.5", seek.Invoke(f, new object[] { line, 1 }));
    Assert.Equal("", seek.Invoke(f, new object[] { "a 1.5", 2 }));
  }

  [Fact]
  public void NormCdfCentreAndTails()
  {
    Assert.Equal(0.5, Globals.NormCdf(3, 3, 2), 7);
    Assert.Equal(0.0249979, Globals.NormCdf(-1.96, 0, 1), 6);
    // ±1.96 cut 2.5% tails.
    Assert.Equal(0.9750021, Globals.NormCdf(1.96, 0, 1), 6);
    // the far tail stays above 0, so MCMC.LogL can take its log
    Assert.Equal(1.0, Globals.NormCdf(-10, 0, 1) / 7.6198530e-24, 5);
  }

  [Fact]
  public void McmcOnSeparatedDataKeepsSgmPositiveAndMuInTheGap()
  {
    // a deterministic observer at 0: responses 0 below, 1 above, so sgm is drawn toward 0
    const int n = 40, NSimu = 2000;
    var st = new double[n];
    var resp = new int[n];
    // Eight levels from -3.5 to 3.5, five times each; the gap between -0.5 and 0.5 holds the
    // fitted mu.
    for (int i = 0; i < n; i++) { st[i] = i % 8 - 3.5; resp[i] = st[i] > 0 ? 1 : 0; }
    var mc = new MCMC();
    fixed (double* pst = st) fixed (int* presp = resp)
    {
      mc.n = n; mc.st = pst; mc.resp = presp; mc.NSimu = NSimu;
      mc.start_mu = 0; mc.start_sgm = 2; mc.sgm_mu = 0.5; mc.sgm_sgm = 0.5;
      mc.rn = (myrn*)Globals.Alloc((uint)sizeof(myrn));
      Globals.SeedRand(mc.rn);
      mc.mu = (double*)Globals.Alloc((NSimu + 1) * 8u);
      mc.sgm = (double*)Globals.Alloc((NSimu + 1) * 8u);
      mc.do_mcmc();
      for (int i = 0; i <= NSimu; i++)
      {
        Assert.True(mc.sgm[i] > 0);
        Assert.InRange(mc.mu[i], -1.5, 1.5);
      }
      Assert.True(mc.acpt_mu > 0 && mc.acpt_sgm > 0);
    }
    // clear_me frees once; a second Dispose, or one with nothing allocated, does nothing
    mc.Dispose();
    mc.Dispose();
    new MCMC().Dispose();
  }

  [Fact]
  public void EstDistriDensitySumsToOne()
  {
    var samples = new double[] { -1, 0, 0.5, 2, 3 };
    var est = new double[201];
    fixed (double* s = samples) fixed (double* e = est)
      new EstDistri(s, 5, e, 200, 0.7, -6, 8).do_calc();
    double sum = 0;
    // A Riemann sum of width 0.07 should be 1 to three decimals.
    foreach (var v in est) sum += v * 14.0 / 200;
    Assert.Equal(1.0, sum, 3);
  }
}
