/*
 * A Windows Forms viewer that hosts an ActiveX OpenGL control and converts XML node graphs into
 * the binary .sv files that control loads. The Load button hands a chosen .sv path to the control,
 * then UpdateUI asks the control for its item count and bounds the numeric picker to match. The
 * Convert button deserializes a RootData from XML into m_rootData, then ConvertXmlToFile writes it
 * beside the source file as a flat binary record. RootData pairs a HeaderInfo with a Nodes
 * collection, which wraps an ArrayList, keeps a separate ordered selection list and assigns free
 * IDs when added nodes clash. Each Node keeps its outgoing links in a Conn array in which a
 * negative id marks a removed slot.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace testOpengl
{
	/// <summary>
	/// Summary description for Form1.
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button DoCMd;
		private System.Windows.Forms.Button Play;
		private System.Windows.Forms.Button Stop;
		private System.Windows.Forms.Button reloadBtn;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label textRange;
		private System.Windows.Forms.Panel panel1;
		private AxOpenGLAttrib.AxCOpenGLSV MyView;
		private System.Windows.Forms.NumericUpDown numID;
		private System.Windows.Forms.Button ConvertBtn;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Stays null until a conversion deserializes successfully; a later failed deserialize
		/// leaves the previous value in place.
		/// </summary>
		public RootData				m_rootData = null;
		
		public Form1()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Must follow InitializeComponent, because UpdateUI reads from MyView and writes to
			// numID.
			UpdateUI();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Form1));
			this.DoCMd = new System.Windows.Forms.Button();
			this.Play = new System.Windows.Forms.Button();
			this.Stop = new System.Windows.Forms.Button();
			this.reloadBtn = new System.Windows.Forms.Button();
			this.numID = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.textRange = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.MyView = new AxOpenGLAttrib.AxCOpenGLSV();
			this.ConvertBtn = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.numID)).BeginInit();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.MyView)).BeginInit();
			this.SuspendLayout();
			// 
			// DoCMd
			// 
			this.DoCMd.Enabled = false;
			this.DoCMd.Location = new System.Drawing.Point(8, 48);
			this.DoCMd.Name = "DoCMd";
			this.DoCMd.Size = new System.Drawing.Size(48, 24);
			this.DoCMd.TabIndex = 2;
			this.DoCMd.Text = "DoCmd";
			this.DoCMd.Click += new System.EventHandler(this.DoCMd_Click);
			// 
			// Play
			// 
			this.Play.Location = new System.Drawing.Point(64, 48);
			this.Play.Name = "Play";
			this.Play.Size = new System.Drawing.Size(56, 24);
			this.Play.TabIndex = 2;
			this.Play.Text = "Play";
			this.Play.Click += new System.EventHandler(this.Play_Click);
			// 
			// Stop
			// 
			this.Stop.Location = new System.Drawing.Point(128, 48);
			this.Stop.Name = "Stop";
			this.Stop.Size = new System.Drawing.Size(40, 24);
			this.Stop.TabIndex = 2;
			this.Stop.Text = "Stop";
			this.Stop.Click += new System.EventHandler(this.Stop_Click);
			// 
			// reloadBtn
			// 
			this.reloadBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.reloadBtn.Location = new System.Drawing.Point(224, 48);
			this.reloadBtn.Name = "reloadBtn";
			this.reloadBtn.Size = new System.Drawing.Size(80, 24);
			this.reloadBtn.TabIndex = 2;
			this.reloadBtn.Text = "Load";
			this.reloadBtn.Click += new System.EventHandler(this.loadBtn_Click);
			// 
			// numID
			// 
			this.numID.Location = new System.Drawing.Point(80, 16);
			this.numID.Name = "numID";
			this.numID.Size = new System.Drawing.Size(48, 21);
			this.numID.TabIndex = 3;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 24);
			this.label1.TabIndex = 4;
			this.label1.Text = "Look At:";
			// 
			// textRange
			// 
			this.textRange.Location = new System.Drawing.Point(136, 16);
			this.textRange.Name = "textRange";
			this.textRange.Size = new System.Drawing.Size(224, 24);
			this.textRange.TabIndex = 5;
			// 
			// panel1
			// 
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
																			 this.ConvertBtn,
																			 this.label1,
																			 this.numID,
																			 this.textRange,
																			 this.DoCMd,
																			 this.Play,
																			 this.Stop,
																			 this.reloadBtn});
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 374);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(448, 88);
			this.panel1.TabIndex = 6;
			// 
			// MyView
			// 
			this.MyView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.MyView.Enabled = true;
			this.MyView.Name = "MyView";
			this.MyView.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("MyView.OcxState")));
			this.MyView.Size = new System.Drawing.Size(448, 374);
			this.MyView.TabIndex = 7;
			// 
			// ConvertBtn
			// 
			this.ConvertBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.ConvertBtn.Location = new System.Drawing.Point(320, 48);
			this.ConvertBtn.Name = "ConvertBtn";
			this.ConvertBtn.Size = new System.Drawing.Size(120, 23);
			this.ConvertBtn.TabIndex = 6;
			this.ConvertBtn.Text = "Convert Xml file";
			this.ConvertBtn.Click += new System.EventHandler(this.ConvertBtn_Click);
			// 
			// Form1
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(448, 462);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.MyView,
																		  this.panel1});
			this.Name = "Form1";
			this.Text = "Simple Viewer";
			((System.ComponentModel.ISupportInitialize)(this.numID)).EndInit();
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.MyView)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run(new Form1());
		}

		private void DoCMd_Click(object sender, System.EventArgs e)
		{
			MessageBox.Show("This function is not available in the current version");
		}

		private void Play_Click(object sender, System.EventArgs e)
		{
			MyView.Play();
		}

		private void Stop_Click(object sender, System.EventArgs e)
		{
			MyView.Stop();
		}

		/// <summary>
		/// Asks the control how many items it holds and limits the picker to indexes 0..count-1.
		/// For example, a count of 5 gives the label "Number from 0 to 4" and a Maximum of 4. Value
		/// is reset to 0 before Maximum is lowered.
		/// </summary>
		public void UpdateUI()
		{
			int count = 0;
			// count starts at 0 because it is passed by ref; if the control reports 0, the label
			// reads "0 to -1".
			MyView.GetCount(ref count);
			textRange.Text = "Number from 0 to " + (count - 1).ToString();
			this.numID.Value = 0;
			this.numID.Maximum = count - 1;
		}

		private void loadBtn_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog openFileDialog1 = new OpenFileDialog();
			openFileDialog1.Filter = "sv files (*.sv)|*.sv|All files (*.*)|*.*" ;

			openFileDialog1.RestoreDirectory = true;
			if (openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				if (openFileDialog1.CheckFileExists == true)
				{
					// Setting XMLFile makes the control load the file, so UpdateUI runs afterwards
					// to pick up the new count.
					this.MyView.XMLFile = openFileDialog1.FileName;
					UpdateUI();	
				}
			}
		}


		public struct GLFloat_3f{
			public float x;
			public float y;
			public float z;
		};

		public struct MyNode{
			public byte			type;
			public GLFloat_3f	p;
		};

		private void ConvertBtn_Click(object sender, System.EventArgs e)
		{
			System.IO.Stream s;
			OpenFileDialog openFileDialog1 = new OpenFileDialog();
			openFileDialog1.Filter = "xml files (*.xml)|*.xml|All files (*.*)|*.*" ;

			openFileDialog1.RestoreDirectory = true;
			if (openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				if ((s = openFileDialog1.OpenFile()) != null)
				{
					try
					{
						// The reader refuses DTDs and has no resolver, so a file containing a DTD
						// throws and ends up in the catch below.
						XmlSerializer ser = new XmlSerializer(typeof(RootData));
						XmlReaderSettings settings = new XmlReaderSettings();
						settings.DtdProcessing = DtdProcessing.Prohibit;
						settings.XmlResolver = null;
						using (XmlReader reader = XmlReader.Create(s, settings))
						{
							m_rootData = (RootData)ser.Deserialize(reader);
						}

						// The output name is the full input name plus ".sv", e.g. "graph.xml"
						// becomes "graph.xml.sv".
						ConvertXmlToFile(openFileDialog1.FileName + ".sv");
					}
					catch
					{
						MessageBox.Show("error opening file");
					}
					// Reached both after success and after a caught error, so the input stream is
					// closed either way.
					s.Close();
				}
				else
					return;
			}
			else
				return;
		}

		/// <summary>
		/// Writes little-endian binary: an int node count, then for each node an int ID, float x,
		/// float y, float height, an int link count and that many int id/int weight pairs. One node
		/// with two links takes 4 + 20 + 16 = 40 bytes.
		/// </summary>
		public void ConvertXmlToFile(string file)
		{
			if (m_rootData == null)
				return;

			FileStream	fs = null;
			try
			{
				// FileMode.Create replaces any existing file of that name.
				fs = new FileStream(file, System.IO.FileMode.Create);
				BinaryWriter writer = new BinaryWriter(fs);

				writer.Write(m_rootData.m_nodes.Count);
				foreach (Node node in m_rootData.m_nodes)
				{
					writer.Write(node.m_ID);
					writer.Write(node.m_posX);
					writer.Write(node.m_posY);
					writer.Write(node.m_height);

					// GetLength gives 0 for a node with no link array, so the pair loop is skipped
					// and only the zero count is written.
					int count = node.GetLength();
					writer.Write(count);
					for (int i = 0;i < count; ++i)
					{
						writer.Write(node.m_connIDs[i].id);
						writer.Write(node.m_connIDs[i].weight);
					}
				}

				writer.Close();
				fs.Close();

				MessageBox.Show("Successfully created the xml file.\r\n saved to " + file, "Convert succeed");

			}
			catch
			{
				if (fs != null)
					fs.Close();
				MessageBox.Show("unable to write to file");
			}

		}
}

/// <summary>
/// Header plus node list; XmlSerializer fills the public fields and needs the parameterless
/// constructor.
/// </summary>
public class RootData
{
	public HeaderInfo m_header = new HeaderInfo();
	public Nodes m_nodes = new Nodes();
	public RootData()
	{
	}

	/// <summary>
	/// Recomputes the node count, the comma-joined Tools names ("node,synapse,...,nothing") and the
	/// X/Y ranges from GetBound. ID_range and H_range are left as they are.
	/// </summary>
	public void UpdateHearder()
	{
		m_header.numofNodes = this.m_nodes.Count;

		m_header.SupporttedNodesType = String.Join(",", Enum.GetNames(typeof(Tools)));

		RectangleF rect = GetBound();

		m_header.X_range.from = rect.Left;		m_header.X_range.to = rect.Right;
		m_header.Y_range.from = rect.Top;		m_header.Y_range.to = rect.Bottom;
	}

	/// <summary>
	/// Zero nodes return the default 300x300 box at the origin. One node gets a 10x10 box centred
	/// on it, which the loop leaves unchanged. With more nodes the box starts empty at the first
	/// node and grows. For example, nodes (1,2) and (4,0) give X=1, Y=0, Width=3, Height=2.
	/// </summary>
	public RectangleF GetBound()
	{
		RectangleF rect = new RectangleF(0f, 0f, 300f, 300f);

		if (m_nodes.Count > 1)
		{
			rect.X = m_nodes[0].m_posX; rect.Y = m_nodes[0].m_posY;
			rect.Width = rect.Height = 0;
		}
		else if (m_nodes.Count == 1)
		{
			rect.X = m_nodes[0].m_posX - 5; rect.Y = m_nodes[0].m_posY - 5 ;
			rect.Width = 10; rect.Height = 10;
		}
		foreach (Node node in m_nodes)
		{
			float right, bottom;
			// Right and Bottom are read before X and Y move, since both are derived from X+Width
			// and Y+Height.
			right = rect.Right; bottom = rect.Bottom;
			rect.X = Math.Min(node.m_posX, rect.X);
			rect.Y = Math.Min(node.m_posY, rect.Y);
			rect.Width = Math.Max(node.m_posX, right) - rect.X ;
			rect.Height = Math.Max(node.m_posY, bottom) - rect.Y ;
		}

		return rect;
	}
}

/// <summary>
/// Its names feed the header's supported-types string; Node.m_type holds one value.
/// </summary>
public enum Tools // type of the node, used to statistic
{
	node, 
	synapse, 
	axon, 
	dendrite, 
	core, 
	unknown,
	nothing
};

/// <summary>
/// Every property only wraps a public field and is XmlIgnore'd, so each value is serialized once,
/// under the field's name.
/// </summary>
public class HeaderInfo
{
	#region backend support
	public string									dataDesc;
	public string									XmlPath;
	public int										numofNodes;
	public Range									ID_range;
	public string									SupporttedNodesType;

	public RangeF									X_range;
	public RangeF									Y_range;
	public RangeF									H_range;
	#endregion

	[DescriptionAttribute("")]
	[XmlIgnoreAttribute]
	public string dataDesciption
	{
		get
		{
			return dataDesc;
		}
		set
		{
			dataDesc = value;
		}
	}
	[DescriptionAttribute("")]
	[XmlIgnoreAttribute]
	public string XmlFilePath
	{
		get
		{
			return XmlPath;
		}
		set
		{
			XmlPath = value;
		}
	}
	[DescriptionAttribute("")]
	[XmlIgnoreAttribute]
	public int NodeNum
	{
		get
		{
			return numofNodes;
		}
		set
		{
			numofNodes = value;
		}
	}
	[DescriptionAttribute("")]
	[XmlIgnoreAttribute]
	public Range ID__range
	{
		get
		{
			return ID_range;
		}
		set
		{
			ID_range = value;
		}
	}
	[DescriptionAttribute("")]
	[XmlIgnoreAttribute]
	public string NodesTypeSupportted
	{
		get
		{
			return SupporttedNodesType;
		}
		set
		{
			SupporttedNodesType = value;
		}
	}

	[DescriptionAttribute("")]
	[XmlIgnoreAttribute]
	public RangeF X__range
	{
		get
		{
			return X_range;
		}
		set
		{
			X_range = value;
		}
	}
	[DescriptionAttribute("")]
	[XmlIgnoreAttribute]
	public RangeF Y__range
	{
		get
		{
			return Y_range;
		}
		set
		{
			Y_range = value;
		}
	}

	[DescriptionAttribute("")]
	[XmlIgnoreAttribute]
	public RangeF H__range
	{
		get		
		{
			return H_range;
		}
		set
		{
			H_range = value;
		}
	}
}

public struct Range
{
	public int from;
	public int to;
}
public struct RangeF
{
	public float from;
	public float to;
}

/// <summary>
/// id names the target node; a negative id marks the slot as removed.
/// </summary>
public struct Conn
{
	public int id; 
	public int weight;
	public Conn(int _id, int _weight)
	{
		id = _id; 
		weight = _weight;
	}

}


public class Node
{
	private enum NoteType // type of the node, used to statistic
	{
		Node, core, synapse
	};
	#region back-end support
	public Tools			m_type;
	public float			m_height;
	public float			m_posX;
	public float			m_posY;
	public int				m_ID;
	public Conn[]			m_connIDs;
 
	/// <summary>
	/// m_connIDs stays null, meaning no links, and m_type defaults to the first Tools value, node.
	/// </summary>
	public Node()
	{
		m_height = 0;
		m_posX = 0;
		m_posY = 0;
		m_ID = 0;
	}
	#endregion

	[DescriptionAttribute("specify which type the node belongs to")]
	[XmlIgnoreAttribute]
	public Tools NodeType
	{
		get
		{
			return m_type;
		}
		set
		{
			m_type = value;
		}
	}
	[XmlIgnoreAttribute]
	[DescriptionAttribute("Universal ID for this node, used as reference")]
	public int NodeID
	{
		get
		{
			return m_ID;
		}
		set
		{
			m_ID = value;
		}
	}
	[XmlIgnoreAttribute]
	[DescriptionAttribute("height of this node, this is useful only in 3D concartination")]
	[CategoryAttribute("Common setting")]
	public float Height
	{
		get
		{
			return m_height;
		}
		set
		{
			m_height = value;

		}
	}
	[DescriptionAttribute("Position in the plane, x coordinate")]
	[XmlIgnoreAttribute]
	[CategoryAttribute("Common setting")]
	public float PositionX
	{
		get
		{
			return m_posX;
		}
		set
		{
			m_posX = value;
		}
	}
	[DescriptionAttribute("Position in the plane, y coordinate")]
	[XmlIgnoreAttribute]
	[CategoryAttribute("Common setting")]
	public float PositionY
	{
		get
		{
			return m_posY;
		}
		set
		{
			m_posY = value;
		}
	}
	/// <summary>
	/// The getter returns -1 when slot 0 is absent. The setter appends via AddConn when the slot is
	/// absent, so the new link lands at the array's end, not necessarily at this index. Its weight
	/// reads as 0, and nothing is added if the id is already present.
	/// </summary>
	[XmlIgnoreAttribute]
	[DescriptionAttribute("specified by ID, which node this one is connected to")]
	[CategoryAttribute("Conn_0")]
	public int Conn0_id
	{
		get
		{
			if (TestConnAt(0))
				return m_connIDs[0].id;
			else
				return -1;
		}
		set
		{
			if (TestConnAt(0))
				m_connIDs[0].id = value;
			else
				AddConn(new Conn(value, Conn0_weight));
		}
	}
	/// <summary>
	/// Setting a weight on an absent slot does nothing.
	/// </summary>
	[XmlIgnoreAttribute]
	[DescriptionAttribute("weight of the connection")]
	[CategoryAttribute("Conn_0")]
	public int Conn0_weight
	{
		get
		{
			if (TestConnAt(0))
				return m_connIDs[0].weight;
			else
				return 0;
		}
		set
		{
			if (TestConnAt(0))
				m_connIDs[0].weight = value;

		}
	}
	[XmlIgnoreAttribute]
	[DescriptionAttribute("specified by ID, which node this one is connected to")]
	[CategoryAttribute("Conn_1")]
	public int Conn1_id
	{
		get
		{
			if (TestConnAt(1))
				return m_connIDs[1].id;
			else
				return -1;
		}
		set
		{
			if (TestConnAt(1))
				m_connIDs[1].id = value;
			else
				AddConn(new Conn(value, Conn1_weight));
		}
	}
	[XmlIgnoreAttribute]
	[DescriptionAttribute("weight of the connection")]
	[CategoryAttribute("Conn_1")]
	public int Conn1_weight
	{
		get
		{
			if (TestConnAt(1))
				return m_connIDs[1].weight;
			else
				return 0;
		}
		set
		{
			if (TestConnAt(1))
				m_connIDs[1].weight = value;
		}
	}
	[XmlIgnoreAttribute]
	[DescriptionAttribute("specified by ID, which node this one is connected to")]
	[CategoryAttribute("Conn_2")]
	public int Conn2_id
	{
		get
		{
			if (TestConnAt(2))
				return m_connIDs[2].id;
			else
				return -1;
		}
		set
		{
			if (TestConnAt(2))
				m_connIDs[2].id = value;
			else
				AddConn(new Conn(value, Conn2_weight));
		}
	}
	[XmlIgnoreAttribute]
	[DescriptionAttribute("weight of the connection")]
	[CategoryAttribute("Conn_2")]
	public int Conn2_weight
	{
		get
		{
			if (TestConnAt(2))
				return m_connIDs[2].weight;
			else
				return 0;
		}
		set
		{
			if (TestConnAt(2))
				m_connIDs[2].weight = value;
		}
	}

	/// <summary>
	/// Grows the array by copying into one a slot longer. A link whose id already exists is
	/// ignored, so at most one link per target id.
	/// </summary>
	public void AddConn(Conn conn)
	{
		Conn[] newConns;
		if (m_connIDs == null)
		{
			newConns = new Conn[1];
			newConns[newConns.Length - 1] = conn;
		}
		else
		{
			foreach (Conn one in m_connIDs)
			{
				if (one.id == conn.id)
					return;
			}
			newConns = new Conn[m_connIDs.Length + 1];
			m_connIDs.CopyTo(newConns, 0);
			newConns[newConns.Length - 1] = conn;
		}
		m_connIDs = newConns;
	}

	/// <summary>
	/// Compacts the array, keeping order and dropping negative ids. An all-removed array becomes
	/// null, so GetLength returns 0.
	/// </summary>
	public void VerifyConn()
	{
		if (m_connIDs == null)
			return;
		int newLength = 0;
		Conn[] newConns = new Conn[m_connIDs.Length];
		for (int i = 0;i < m_connIDs.Length;i++)
		{
			if (m_connIDs[i].id >= 0)
			{
				newConns[newLength] = m_connIDs[i];
				newLength++;
			}
		}
		if (newLength == 0)
		{
			m_connIDs = null;
		}
		else
		{
			m_connIDs = new Conn[newLength];
			for (int n = 0;n < newLength;n++)
			{
				m_connIDs[n] = newConns[n];
			}
		}
	}

	public bool TestConnAt(int index)
	{
		if (m_connIDs != null && m_connIDs.Length > index && m_connIDs[index].id >= 0)
			return true;
		else
			return false;
	}

	/// <summary>
	/// Marks the first link with that id as -1, then compacts. Returns false when the array is null
	/// or no link matches.
	/// </summary>
	public bool RemoveConn(int id)
	{
		if (m_connIDs != null)
		{
			for (int i = 0;i < m_connIDs.Length;i++)
			{
				if (m_connIDs[i].id == id)
				{
					m_connIDs[i].id = -1;
					VerifyConn();
					return true;
				}
			}
		}
		return false;
	}

	public int GetLength()
	{
		if (m_connIDs == null)
			return 0;
		else
			return m_connIDs.Length;
	}
}

/// <summary>
/// The ICollection interface, public Add and int indexer let XmlSerializer read and write the list
/// as repeated Node elements.
/// </summary>
public class Nodes:System.Collections.ICollection
{
	private System.Collections.ArrayList empArray = new System.Collections.ArrayList();
	/// <summary>
	/// Subset of the stored nodes in selection order; the last entry is the most recent.
	/// </summary>
	private System.Collections.ArrayList m_selections = new System.Collections.ArrayList();

	public Nodes()
	{
	}

	public void CopyTo(System.Array array,int index)
	{
		empArray.CopyTo(array,index);
	}

	public bool IsSynchronized
	{
		get
		{
			return false;
		}
	}

	public int Count
	{
		get
		{
			return empArray.Count;
		}
	}

	public Object SyncRoot
	{ 
		get
		{
			return this;
		}
	}

	public System.Collections.IEnumerator GetEnumerator()
	{
		return empArray.GetEnumerator();
	}

	public void Add(Node Object)
	{
		empArray.Add(Object);
		// A node whose ID no other node holds keeps it, so the connections read from a file still
		// name the right nodes.
		if (GetWithID(Object.m_ID) == Object)
			return;
		// Example: existing IDs 0, 1, 3 plus a new node with ID 1 give count 4. Slots 0, 1 and 3
		// are marked taken, so the new node gets ID 2.
		int count = empArray.Count;
		bool[] idIsAvailable = new bool[count];
		for (int i = 0;i < count;i++)
		{
			idIsAvailable[i] = true;
		}
		// Stops before the last entry, which is the new node, so its clashing ID does not block a
		// slot. IDs that are negative or count or more are ignored.
		for (int i = 0;i < count - 1;i++)
		{
			int id = ((Node)empArray[i]).m_ID;
			if (id < count && id >= 0)
				idIsAvailable[id] = false;
		}
		// Among count slots at most count-1 can be taken, so one slot is always left for the new
		// node.
		for (int i = 0;i < count;i++)
		{
			if (idIsAvailable[i])
			{
				Object.m_ID = i;
				break;
			}
		}
		return;
	}
	public Node this[int index]{get{return (Node)empArray[index];} set{}}

	/// <summary>
	/// Also drops the node from the selection so that list never holds removed nodes.
	/// </summary>
	public void Remove(Node node)
	{
		empArray.Remove(node);
		if (m_selections.Contains(node))
			m_selections.Remove(node);
	}

	/// <summary>
	/// Only the first node with that ID is removed.
	/// </summary>
	public void RemoveFromID(int nID)
	{
		int count = empArray.Count;
		for (int i = 0;i < count; ++i)
		{
			if (((Node)empArray[i]).m_ID == nID)
			{
				if (m_selections.Contains(empArray[i]))
					m_selections.Remove(empArray[i]);
				empArray.RemoveAt(i);
				break;
			}
		}
	}

	/// <summary>
	/// Linear scan; returns the first match, or null when none matches.
	/// </summary>
	public Node GetWithID(int nID)
	{
		int count = empArray.Count;
		for (int i = 0; i < count; ++i)
		{
			if (((Node)empArray[i]).m_ID == nID)
				return (Node)empArray[i];
		}
		return null;
	}

	public Node GetLastSelection()
	{
		if (m_selections.Count >= 1)
		{
			return (Node)m_selections[m_selections.Count - 1];
		}
		return null;
	}

	public bool Deselect(Node node)
	{
		if (m_selections.Contains(node))
		{
			m_selections.Remove(node);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Only stored nodes can be selected. Reselecting moves the node to the end so GetLastSelection
	/// returns it.
	/// </summary>
	public bool Select(Node node)
	{
		if (node == null)
			return false;
		if (empArray.Contains(node))
		{
			if (m_selections.Contains(node))
				m_selections.Remove(node);
			m_selections.Add(node);
			return true;
		}
		return false;
	}

	public bool ToggleSelect(Node node)
	{
		if (m_selections.Contains(node))
		{
			return Deselect(node);
		}
		return Select(node);
	}
	
	public System.Collections.ArrayList selections
	{
		get
		{
			return m_selections;
		}
	}

	/// <summary>
	/// One-way link with weight 0. b gets no link back, and nothing is added if a already links to
	/// b's ID.
	/// </summary>
	public void connAtoB(Node a, Node b)
	{
		a.AddConn(new Conn(b.m_ID, 0));
	}

	/// <summary>
	/// Compacts a's links, dropping any with negative ids.
	/// </summary>
	public void RebuildConnIDsFor(Node a)
	{
		a.VerifyConn();
	}
}

}
