/*
 * Gives a game-side helper for numbered file handles and little-endian binary reads, and builds
 * trig and distance lookup tables once per instance. The OPEN methods each claim the first free
 * slot in a table of 100 and return its index, or a negative value on failure. Each slot reads
 * from a FileStream under DOWNLOAD_PATH, from a bundled TextAsset, or from a whole-file byte cache
 * that FAST_OPENI fills. The READ, WRITE and MOVE methods dispatch on which of these a slot holds,
 * and CLOSE frees the slot again. The single-value readers and the text writers share the 64 KiB
 * scratch buffer BASIC_PRO_BYTE_p, so a value must be used before the next such call.
 */
using System;
using UnityEngine;
using System.IO;

namespace Public
{
	public class CBASIC 
	{
		public const int MAX_FILE_CD=100;
		/// <summary>
		/// Slot table indexed by the handle number the OPEN methods return; a slot with CODE 0 is
		/// free.
		/// </summary>
		FILE_CD_STRUCT[] FILE_CD;

		public byte[] BYTE_p;
		/// <summary>
		/// Shared scratch buffer for READ_BYTE through READ_DOUBLE, WRITE(string) and TRACK_SAVE;
		/// its contents are overwritten by each of these calls.
		/// </summary>
		byte[] BASIC_PRO_BYTE_p;

		public string DOWNLOAD_PATH;

		/// <summary>
		/// Lookup tables indexed by tenths of a degree, 0 to 3600 inclusive, so index 900 is 90
		/// degrees.
		/// </summary>
		public float[] RA_F;
		public float[] SIN_F;
		public float[] COS_F;

		/// <summary>
		/// Side length minus one of the GET_FAST_R and GET_FAST_RA grids; the constructor sets it
		/// to 250.
		/// </summary>
		public long MAX_FAST_R=0;
		public long[,] GET_FAST_R;
		public long[,] GET_FAST_RA;

		/// <summary>
		/// Handle of track.txt once TRACK_SAVE has opened it; -2 means it is not open yet.
		/// </summary>
		int TRACK_FILE_CD;


		// Constructor
		public CBASIC()
		{

			TRACK_FILE_CD=-2;

			UnityEngine.Random.seed=Environment.TickCount;

			DOWNLOAD_PATH=System.Environment.CurrentDirectory;
			// A one-character working directory, such as a bare root, is not used; the app's
			// persistent data folder is used instead.
			if(DOWNLOAD_PATH.Length==1)
			{
				DOWNLOAD_PATH=Application.persistentDataPath;
			}
			DOWNLOAD_PATH+="/Download";

			// An empty name creates DOWNLOAD_PATH itself, so later opens have a folder to write
			// into.
			CREATE_FOLDER("");

			BYTE_p=new byte[1024*64];
			BASIC_PRO_BYTE_p=new byte[1024*64];

			FILE_CD=new FILE_CD_STRUCT[MAX_FILE_CD];
			for(int I=0;I<MAX_FILE_CD;I++)
			{
				FILE_CD[I]=new FILE_CD_STRUCT();
			}


			RA_F=new float[3601];
			for(int I=0;I<=3600;I++)
			{
				// Converts tenths of a degree to radians, e.g. I=900 gives PI/2 and I=3600 gives
				// 2*PI.
				RA_F[I]=Mathf.PI*I/1800f;
			}
			SIN_F=new float[3601];
			// Only the first quadrant is computed with Mathf.Sin; the rest is mirrored so that
			// symmetric angles get identical values.
			for(int I=0;I<900;I++)
			{
				SIN_F[I]=Mathf.Sin(RA_F[I]);
			}
			// Set exactly so the peak is 1 and not a rounded result.
			SIN_F[900]=1f;
			for(int I=1;I<=900;I++)
			{
				// Mirror about 90 degrees, since sin(180-t)=sin(t); e.g. SIN_F[1000]=SIN_F[800],
				// and SIN_F[1800] ends up equal to SIN_F[0]=0.
				SIN_F[900+I]=SIN_F[900-I];
			}
			for(int I=1;I<=1800;I++)
			{
				// Second half is the negated mirror about 180 degrees, e.g.
				// SIN_F[2700]=-SIN_F[900]=-1.
				SIN_F[1800+I]=-SIN_F[1800-I];
			}
			COS_F=new float[3601];
			for(int I=0;I<=900;I++)
			{
				// cos(t)=sin(90-t), so COS_F[0]=SIN_F[900]=1 and COS_F[900]=SIN_F[0]=0.
				COS_F[I]=SIN_F[900-I];
			}
			for(int I=1;I<=900;I++)
			{
				// The remaining quadrants come from symmetry, giving COS_F[1800]=-1, COS_F[2700]=0
				// and COS_F[3600]=1.
				COS_F[900+I]=-COS_F[900-I];
			}
			for(int I=1;I<=900;I++)
			{
				COS_F[1800+I]= COS_F[1800-I];
			}
			for(int I=1;I<=900;I++)
			{
				COS_F[2700+I]=-COS_F[2700-I];
			}

			if(MAX_FAST_R==0)
			{
				MAX_FAST_R=250;

				GET_FAST_R =new long[MAX_FAST_R+1,MAX_FAST_R+1];
				GET_FAST_RA=new long[MAX_FAST_R+1,MAX_FAST_R+1];
				for(int I=0;I<=MAX_FAST_R;I++)
				{
					for(int J=0;J<=MAX_FAST_R;J++)
					{
						double x=J/5.0;
						double y=I/5.0;
						double r=Math.Sqrt(x*x+y*y);
						// Stores the distance from the origin scaled by 100000, e.g. J=15, I=20 is
						// x=3, y=4, so r=5 and the value is 500000.
						GET_FAST_R[J,I]=(long)(r*100000.0);
						double ra;
						if(x==0.0)
						{
							// x=0 is treated as straight up, including the origin itself (J=0,
							// I=0), to avoid dividing by zero.
							ra=90.0;
						}
						else
						{
							double Y=y/x;
							// Converts atan radians to degrees; the stored value is in tenths of a
							// degree, e.g. x=y=3 gives 45 and stores 450.
							ra=Math.Atan(Y)/0.017453292519943295;
						}
						GET_FAST_RA[J,I]=(long)(ra*10);
					}
				}
			}

		}


		public int Z_LOG(object message)
		{
			Debug.Log(message);
			return 0;
		}

		public int Z_memcpy(Array source_p,int source_offset,Array target_p,int target_offset,int n)
		{
			// Buffer.BlockCopy counts offsets and length in bytes, not elements, even for int
			// arrays.
			Buffer.BlockCopy(source_p,source_offset,target_p,target_offset,n);
			return 0;
		}


		// 取得檔案序號結構(如果CD不在規則內就回Null
		FILE_CD_STRUCT GET_FILE_CD_STRUCT(int cd)
		{
			if(cd<0)
			{
				// Out-of-range handles give null, so callers either range-check first or test for
				// null.
				return null;
			}
			if(cd>=MAX_FILE_CD)
			{
				return null;
			}
			return FILE_CD[cd];
		}

		// 掃描尚未使用的檔案序號
		int SCAN_FILE_CD_SPACE()
		{
			FILE_CD_STRUCT TARGET_FILE;
			for(int I=0;I<MAX_FILE_CD;I++)
			{
				TARGET_FILE=GET_FILE_CD_STRUCT(I);
				// The first free slot wins, so handles are reused from the lowest number up.
				if(TARGET_FILE.CODE==0)
				{
					return I;
				}
			}
			// -2 means all MAX_FILE_CD slots are in use.
			return -2;
		}

		// 開檔案(輸出(WRITE))
		public int OPENO(string filename)
		{
			int cd=SCAN_FILE_CD_SPACE();
			if(cd<0)
			{
				return cd;
			}
			// Resetting the slot first closes any stream still attached from earlier use.
			FILE_CD_INIT1(cd);
			FILE_CD_STRUCT TARGET_FILE=GET_FILE_CD_STRUCT(cd);
			try
			{
				// FileMode.Create truncates an existing file or makes a new one under
				// DOWNLOAD_PATH.
				TARGET_FILE.FS=File.Open(DOWNLOAD_PATH+"/"+filename,FileMode.Create,FileAccess.ReadWrite,FileShare.ReadWrite);
			}
			catch
			{
				Z_LOG(string.Format("OPENO error: filename={0}",filename));
				if(TARGET_FILE.FS!=null)
				{
					TARGET_FILE.FS=null;
				}
			}
			if(TARGET_FILE.FS==null)
			{
				Z_LOG("OPENO("+filename+") 建檔失敗");
				return -2;
			}
			// CODE=1 marks the slot as taken so SCAN_FILE_CD_SPACE skips it until CLOSE.
			TARGET_FILE.CODE=1;
			return cd;
		}

		// 開檔案(輸入(READ))
		public int OPENR(string filename)
		{
			int cd=SCAN_FILE_CD_SPACE();
			if(cd<0)
			{
				return cd;
			}
			FILE_CD_INIT1(cd);
			FILE_CD_STRUCT TARGET_FILE=GET_FILE_CD_STRUCT(cd);

			// A file in the download folder takes priority; a Resources TextAsset of the same name
			// is tried only when no such file exists.
			bool FLAG=File.Exists(DOWNLOAD_PATH+"/"+filename);
			if(FLAG==false)
			{
				if(TARGET_FILE.FS!=null)
				{
					TARGET_FILE.FS=null;
				}
				TARGET_FILE.TA=Resources.Load(filename) as TextAsset;
			}
			if(TARGET_FILE.TA==null)
			{
				try
				{
					// With no file and no asset, OpenOrCreate makes an empty file, so the open
					// succeeds with zero bytes to read.
					TARGET_FILE.FS=File.Open(DOWNLOAD_PATH+"/"+filename,FileMode.OpenOrCreate,FileAccess.ReadWrite,FileShare.ReadWrite);
				}
				catch
				{
				}
			}
			if(TARGET_FILE.FS==null && TARGET_FILE.TA==null)
			{
				Z_LOG("OPENR("+filename+") 開檔失敗");
				return -2;
			}
			TARGET_FILE.CODE=1;
			return cd;
		}

		// 開檔案(更新(INOUT))
		public int OPENI(string filename)
		{
			int cd=SCAN_FILE_CD_SPACE();
			if(cd<0)
			{
				return cd;
			}
			FILE_CD_INIT1(cd);
			FILE_CD_STRUCT TARGET_FILE=GET_FILE_CD_STRUCT(cd);
			try
			{
				// FileMode.Open requires an existing file; on failure the slot falls back to a
				// read-only Resources TextAsset.
				TARGET_FILE.FS=File.Open(DOWNLOAD_PATH+"/"+filename,FileMode.Open,FileAccess.ReadWrite,FileShare.ReadWrite);
			}
			catch
			{
				if(TARGET_FILE.FS!=null)
				{
					TARGET_FILE.FS=null;
				}
				TARGET_FILE.TA=Resources.Load(filename) as TextAsset;
			}
			if(TARGET_FILE.FS==null && TARGET_FILE.TA==null)
			{
				Z_LOG("OPENI("+filename+") 開檔失敗");
				return -2;
			}
			TARGET_FILE.CODE=1;
			return cd;
		}

		// 起始化檔案序號
		private int FILE_CD_INIT1(int cd)
		{
			FILE_CD_STRUCT TARGET_FILE=GET_FILE_CD_STRUCT(cd);
			if(TARGET_FILE==null)
			{
				return 0;
			}
			// Clearing CODE, the stream, the asset and the cache returns the slot to the free
			// state; out-of-range handles are ignored.
			TARGET_FILE.CODE=0;
			if(TARGET_FILE.FS!=null)
			{
				TARGET_FILE.FS.Close();
			}
			TARGET_FILE.FS=null;
			TARGET_FILE.TA=null;
			TARGET_FILE.IDX=0;
			TARGET_FILE.FILE_SIZE=0;
			TARGET_FILE.DATA_p=null;
			return 0;
		}

		// 快速開啟檔案(輸入(INPUT),INOUT)
		public int FAST_OPENI(string filename)
		{
			int cd=OPENI(filename);
			if(cd<0)
			{
				return cd;
			}
			FILE_CD_STRUCT TARGET_FILE=GET_FILE_CD_STRUCT(cd);
			// GET_FILE_SIZE leaves the position where it was, so the whole-file read below starts
			// at offset 0.
			TARGET_FILE.FILE_SIZE=GET_FILE_SIZE(cd);
			if(TARGET_FILE.FILE_SIZE>0)
			{
				TARGET_FILE.DATA_p=new byte[TARGET_FILE.FILE_SIZE];
				// IDX=-1 makes READ take the stream/asset path while DATA_p is already allocated;
				// READ resets it to 0, and IDX is set to 0 again afterwards so later reads use the
				// cache.
				TARGET_FILE.IDX=-1;
				READ(cd,ref TARGET_FILE.DATA_p,0,TARGET_FILE.FILE_SIZE);
				TARGET_FILE.IDX=0;
			}
			return cd;
		}


		// 移動開檔的指標(相對偏移)
		public int MOVE(int cd,int offset_byte)
		{
			if(cd<0 || cd>=MAX_FILE_CD)
			{
				Z_LOG("MOVE("+cd+","+offset_byte+") 開檔失敗");
				return -2;
			}
			FILE_CD_STRUCT TARGET_FILE=GET_FILE_CD_STRUCT(cd);
			if(TARGET_FILE!=null)
			{
				if(TARGET_FILE.DATA_p==null)
				{
					if(TARGET_FILE.FS!=null)
					{
						// Stream-backed slots return the new stream position from Seek.
						return (int)TARGET_FILE.FS.Seek(offset_byte,SeekOrigin.Current);
					}
					if(TARGET_FILE.TA!=null)
					{
						// Asset-backed slots clamp to [0, asset length], e.g. length 10, IDX 8,
						// offset 5 gives 10.
						TARGET_FILE.IDX+=offset_byte;
						if(TARGET_FILE.IDX<0){TARGET_FILE.IDX=0;}
						if(TARGET_FILE.IDX>TARGET_FILE.TA.bytes.Length)
						{
							TARGET_FILE.IDX=TARGET_FILE.TA.bytes.Length;
						}
						return TARGET_FILE.IDX;
					}
				}
				else
				{
					// The cache branch does not clamp; READ limits each copy by FILE_SIZE-IDX.
					TARGET_FILE.IDX+=offset_byte;
					return TARGET_FILE.IDX;
				}
			}
			return 0;
		}

		// 移動開檔的指標(設定指標)
		public int SMOVE(int cd,int offset_byte)
		{
			if(cd<0 || cd>=MAX_FILE_CD)
			{
				Z_LOG("SMOVE("+cd+","+offset_byte+") 開檔失敗");
				return -2;
			}
			FILE_CD_STRUCT TARGET_FILE=GET_FILE_CD_STRUCT(cd);
			if(TARGET_FILE!=null)
			{
				if(TARGET_FILE.DATA_p==null)
				{
					if(TARGET_FILE.FS!=null)
					{
						return (int)TARGET_FILE.FS.Seek(offset_byte,SeekOrigin.Begin);
					}
					if(TARGET_FILE.TA!=null)
					{
						TARGET_FILE.IDX=offset_byte;
						if(TARGET_FILE.IDX<0){TARGET_FILE.IDX=0;}
						if(TARGET_FILE.IDX>TARGET_FILE.TA.bytes.Length)
						{
							TARGET_FILE.IDX=TARGET_FILE.TA.bytes.Length;
						}
						return TARGET_FILE.IDX;
					}
				}
				else
				{
					// In the cache branch IDX is set, but the method still ends by returning 0.
					TARGET_FILE.IDX=offset_byte;
				}
			}
			return 0;
		}

		// 移動開檔的指標(結尾偏移)
		public int EMOVE(int cd,int offset_byte)
		{
			if(cd<0 || cd>=MAX_FILE_CD)
			{
				Z_LOG("EMOVE("+cd+","+offset_byte+") 開檔失敗");
				return -2;
			}
			FILE_CD_STRUCT TARGET_FILE=GET_FILE_CD_STRUCT(cd);
			if(TARGET_FILE!=null)
			{
				if(TARGET_FILE.DATA_p==null)
				{
					if(TARGET_FILE.FS!=null)
					{
						return (int)TARGET_FILE.FS.Seek(offset_byte,SeekOrigin.End);
					}
					if(TARGET_FILE.TA!=null)
					{
						// Asset positions count back from the asset length, e.g. length 100 and
						// offset -4 give 96, clamped to [0, length].
						TARGET_FILE.IDX=TARGET_FILE.TA.bytes.Length+offset_byte;
						if(TARGET_FILE.IDX<0){TARGET_FILE.IDX=0;}
						if(TARGET_FILE.IDX>TARGET_FILE.TA.bytes.Length)
						{
							TARGET_FILE.IDX=TARGET_FILE.TA.bytes.Length;
						}
						return TARGET_FILE.IDX;
					}
				}
				else
				{
					// Cached slots count from FILE_SIZE, so EMOVE(cd,0) yields the file length.
					TARGET_FILE.IDX=TARGET_FILE.FILE_SIZE+offset_byte;
					return TARGET_FILE.IDX;
				}
			}
			return 0;
		}

		// 讀BYTE
		// idx    : 目的資料陣列起點
		// n      : byte 數
		public int READ(int cd,ref byte[] target_p,int idx,int n)
		{
			if(cd<0 || cd>=MAX_FILE_CD)
			{
				Z_LOG("READ("+cd+",target_p,"+idx+","+n+") 讀檔失敗");
				return -2;
			}
			int read_byte=0;
			FILE_CD_STRUCT TARGET_FILE=GET_FILE_CD_STRUCT(cd);
			if(TARGET_FILE!=null)
			{
				// Reads come from the stream or asset unless FAST_OPENI has filled the cache, with
				// IDX=-1 forcing the direct path during that fill.
				if(TARGET_FILE.DATA_p==null || TARGET_FILE.IDX==-1)
				{
					if(TARGET_FILE.IDX==-1){TARGET_FILE.IDX=0;}
					if(TARGET_FILE.FS!=null)
					{
						try
						{
							read_byte=TARGET_FILE.FS.Read(target_p,idx,n);
						}
						catch
						{
						}
					}
					if(TARGET_FILE.TA!=null)
					{
						// Asset reads are cut to the bytes left, e.g. 10 bytes at IDX 8 with n=4
						// copy 2 and return 2.
						if(n>TARGET_FILE.TA.bytes.Length-TARGET_FILE.IDX)
						{
							n=TARGET_FILE.TA.bytes.Length-TARGET_FILE.IDX;
						}
						Z_memcpy(TARGET_FILE.TA.bytes,TARGET_FILE.IDX,target_p,idx,n);
						read_byte=n;
						TARGET_FILE.IDX+=read_byte;
					}
				}
				else
				{
					read_byte=n;
					// Cached reads are limited the same way; ARRAY_GET_BYTES copies and advances
					// IDX.
					if(read_byte>TARGET_FILE.FILE_SIZE-TARGET_FILE.IDX)
					{
						read_byte=TARGET_FILE.FILE_SIZE-TARGET_FILE.IDX;
					}
					ARRAY_GET_BYTES(ref TARGET_FILE.DATA_p,ref TARGET_FILE.IDX,ref target_p,idx,read_byte);
				}
			}
			return read_byte;
		}
		/// <summary>
		/// This overload works only for asset-backed or cached slots; target_idx and n are byte
		/// counts because Z_memcpy uses BlockCopy, so three ints need n=12.
		/// </summary>
		public int READ(int cd,ref int[] target_p,int target_idx,int n)
		{
			if(cd<0 || cd>=MAX_FILE_CD)
			{
				Z_LOG("READ("+cd+",target_p,"+target_idx+","+n+") 讀檔失敗");
				return -2;
			}
			int read_byte=0;
			FILE_CD_STRUCT TARGET_FILE=GET_FILE_CD_STRUCT(cd);
			if(TARGET_FILE!=null)
			{
				if(TARGET_FILE.DATA_p==null || TARGET_FILE.IDX==-1)
				{
					if(TARGET_FILE.IDX==-1){TARGET_FILE.IDX=0;}
					if(TARGET_FILE.FS!=null)
					{
						// Stream-backed slots are refused with -2.
						return -2;
					}
					if(TARGET_FILE.TA!=null)
					{
						if(n>TARGET_FILE.TA.bytes.Length-TARGET_FILE.IDX)
						{
							n=TARGET_FILE.TA.bytes.Length-TARGET_FILE.IDX;
						}
						Z_memcpy(TARGET_FILE.TA.bytes,TARGET_FILE.IDX,target_p,target_idx,n);
						read_byte=n;
						TARGET_FILE.IDX+=read_byte;
					}
				}
				else
				{
					read_byte=n;
					if(read_byte>TARGET_FILE.FILE_SIZE-TARGET_FILE.IDX)
					{
						read_byte=TARGET_FILE.FILE_SIZE-TARGET_FILE.IDX;
					}
					Z_memcpy(TARGET_FILE.DATA_p,TARGET_FILE.IDX,target_p,target_idx,read_byte);
					TARGET_FILE.IDX+=read_byte;
				}
			}
			return read_byte;
		}

		// 讀單一BYTE
		public byte READ_BYTE(int cd)
		{
			// Returns 0 when nothing was read, e.g. at end of file, which looks the same as a real
			// zero byte.
			int N=READ(cd,ref BASIC_PRO_BYTE_p,0,1);
			if(N==0)
			{
				return 0;
			}
			return BASIC_PRO_BYTE_p[0];
		}

		// 讀兩個BYTE
		public short READ_SHORT(int cd)
		{
			int N;
			short VALUE=0;
			N=READ(cd,ref BASIC_PRO_BYTE_p,0,2);
			if(N==0)
			{
				return 0;
			}
			// Little-endian assembly: bytes 0x34, 0x12 give 0x1234.
			VALUE=(short)((BASIC_PRO_BYTE_p[1]<<8)|
				(BASIC_PRO_BYTE_p[0]<<0));
			return VALUE;
		}

		// 讀四個 BYTE(INT)
		public int READ_INT(int cd)
		{
			int N;
			int VALUE=0;
			N=READ(cd,ref BASIC_PRO_BYTE_p,0,4);
			if(N==0)
			{
				return 0;
			}
			// Little-endian, e.g. bytes 01 00 00 00 give 1; a set top bit gives a negative int.
			VALUE=(BASIC_PRO_BYTE_p[3]<<24)|(BASIC_PRO_BYTE_p[2]<<16)|(BASIC_PRO_BYTE_p[1]<<8)|(BASIC_PRO_BYTE_p[0]<<0);
			return VALUE;
		}

		// 讀八個 BYTE(INT64)
		public long READ_INT64(int cd)
		{
			int N;
			long VALUE=0;
			N=READ(cd,ref BASIC_PRO_BYTE_p,0,8);
			if(N==0)
			{
				return 0;
			}
			// Each byte is widened to long before shifting, so shifts of 32 and more keep their
			// bits.
			VALUE=((long)BASIC_PRO_BYTE_p[7]<<56)|((long)BASIC_PRO_BYTE_p[6]<<48)|((long)BASIC_PRO_BYTE_p[5]<<40)|
				((long)BASIC_PRO_BYTE_p[4]<<32)|((long)BASIC_PRO_BYTE_p[3]<<24)|((long)BASIC_PRO_BYTE_p[2]<<16)|
				((long)BASIC_PRO_BYTE_p[1]<<8)|((long)BASIC_PRO_BYTE_p[0]<<0);
			return VALUE;
		}

		// 讀四個 BYTE(Float)
		public float READ_FLOAT(int cd)
		{
			int N;
			float VALUE=0f;
			N=READ(cd,ref BASIC_PRO_BYTE_p,0,4);
			if(N==0)
			{
				return 0f;
			}
			// BitConverter decodes in the host's byte order, unlike the explicit shifts used for
			// the integer readers.
			VALUE=BitConverter.ToSingle(BASIC_PRO_BYTE_p,0);
			return VALUE;
		}

		// 讀八個 BYTE(Double)
		public double READ_DOUBLE(int cd)
		{
			int N;
			double VALUE=0;
			N=READ(cd,ref BASIC_PRO_BYTE_p,0,8);
			if(N==0)
			{
				return 0;
			}
			VALUE=BitConverter.ToDouble(BASIC_PRO_BYTE_p,0);
			return VALUE;
		}

		// WRITE
		// sourcet_p : 來源 BYTE 陣列指標
		// idx       : 來源資料陣列起點
		// n   : 要求寫出的 BYTE 數
		public int WRITE(int cd,byte[] sourcet_p,int idx,int n)
		{
			if(cd<0)
			{
				return -2;
			}
			if(cd>=MAX_FILE_CD)
			{
				return -2;
			}

			int write_byte=0;
			FILE_CD_STRUCT TARGET_FILE=GET_FILE_CD_STRUCT(cd);
			if(TARGET_FILE!=null)
			{
				if(TARGET_FILE.FS!=null)
				{
					try
					{
						// Each write is flushed at once, so the data reaches the file before the
						// next call.
						TARGET_FILE.FS.Write(sourcet_p,idx,n);
						TARGET_FILE.FS.Flush();
						write_byte=n;
					}
					catch
					{
					}
				}
				if(TARGET_FILE.TA!=null)
				{
					// Asset-backed slots are read-only and give -2.
					return -2;
				}
			}

			// Returns n on success, or 0 when there is no stream or the write threw.
			return write_byte;
		}

		// WRITE single message
		public int WRITE(int cd,string text_p)
		{
			int n;
			n=Unicode_TO_UTF8(ref text_p,ref BASIC_PRO_BYTE_p);
			// The limit leaves room in the 64 KiB scratch buffer for the CR LF appended below.
			if(n>65500)
			{
				return -2;
			}
			BASIC_PRO_BYTE_p[n   ]=(byte)0x0d;
			BASIC_PRO_BYTE_p[n+1]=(byte)0x0a;
			n+=2;
			// The result of the byte write is ignored; this overload returns 0 after any write
			// attempt.
			WRITE(cd,BASIC_PRO_BYTE_p,0,n);
			return 0;
		}

		// 關閉檔案
		// cd      : 檔案序號
		public int CLOSE(int cd)
		{
			// Frees the slot for reuse by the OPEN methods.
			FILE_CD_INIT1(cd);
			return 0;
		}

		// 移除副檔名
		public string REMOVE_EXT_FILENAME(string filename)
		{
			// Scans backward and stops at the first dot or path separator, whichever comes first.
			int I=filename.Length;
			while(I>0)
			{
				I--;
				char c=filename[I];
				if(c=='.')
				{
					break;
				}
				if(c=='/' || c=='\\' || c==':')
				{
					// A separator before any dot means the dot, if any, belongs to a folder name,
					// e.g. "dir.v/a" is returned unchanged.
					return filename;
				}
			}
			if(I==0)
			{
				// Covers a name with no dot and one starting with its only dot, e.g. ".cfg"; both
				// are returned unchanged. "dir/a.txt" gives "dir/a".
				return filename;
			}
			return filename.Substring(0,I);
		}

		// 軌跡檔儲存
		public int TRACK_SAVE(string text_p)
		{
			if(TRACK_FILE_CD<0)
			{
				// The track file is opened once, truncated, and then kept open for every later
				// call; a failed open leaves the handle negative, so the next call tries again.
				TRACK_FILE_CD=OPENO("track.txt");
				// Writes the UTF-8 byte order mark before the first line.
				WRITE_FILE_HEADER(TRACK_FILE_CD,1);
			}
			if(TRACK_FILE_CD<0)
			{
				return -2;
			}
			int n;
			n=Unicode_TO_UTF8(ref text_p,ref BASIC_PRO_BYTE_p);
			if(n>65500)
			{
				return -2;
			}
			BASIC_PRO_BYTE_p[n   ]=(byte)0x0d;
			BASIC_PRO_BYTE_p[n+1]=(byte)0x0a;
			n+=2;
			WRITE(TRACK_FILE_CD,BASIC_PRO_BYTE_p,0,n);
			return 0;
		}

		// CHECK FILE FORMAT
		// -1:error
		// 0:none
		// 1:UTF8
		// 2:Unicode big endian
		// 3:Unicode little endian 
		// 4:UTF32 big endian
		// 5:UTF32 little endian
		// 10:BMP檔
		// 11:PNG檔
		// 12:JPG檔
		public int CHECK_FILE_FORMAT(string filename)
		{
			int cd;
			byte[] byte_p=new byte[10];
			// Only the first four bytes are needed, and the slot is closed before the bytes are
			// examined.
			cd=OPENI(filename);
			if(cd<0)
			{
				return -1;
			}
			int a=READ(cd,ref byte_p,0,4);
			CLOSE(cd);
			// -1 covers both a failed open and a file shorter than two bytes.
			if(a<2)
			{
				return -1;
			}

			// check 2
			if(a>=2)
			{
				// Unicode big endian
				if(byte_p[0]==0xfe && byte_p[1]==0xff)
				{
					return 2;
				}
				// Unicode little endian
				if(byte_p[0]==0xff && byte_p[1]==0xfe)
				{
					return 3;
				}
				// BMP file
				if(byte_p[0]=='B' && byte_p[1]=='M')
				{
					return 10;
				}
			}

			// check 3
			if(a>=3)
			{
				// UTF-8
				if(byte_p[0]==0xef && byte_p[1]==0xbb && byte_p[2]==0xbf)
				{
					return 1;
				}
				// JPG file
				if(byte_p[0]==0xff && byte_p[1]==0xd8 && byte_p[2]==0xff)
				{
					return 12;
				}
			}

			// check 4
			if(a>=4)
			{
				// UTF-32 big endian
				if(byte_p[0]==0x00 && byte_p[1]==0x00 &&
					byte_p[2]==0xfe && byte_p[3]==0xff)
				{
					return 4;
				}
				// UTF-32 little endian
				if(byte_p[0]==0xff && byte_p[1]==0xfe &&
					byte_p[2]==0x00 && byte_p[3]==0x00)
				{
					return 5;
				}
				// PNG file
				if(byte_p[0]==0x89 && byte_p[1]=='P' && byte_p[2]=='N' && byte_p[3]=='G')
				{
					return 11;
				}
			}


			// unknown format
			return 0;
		}

		/// <summary>
		/// Writes at offset 0 the signature that CHECK_FILE_FORMAT recognises for the same code;
		/// unknown codes write nothing, and the result is always 0.
		/// </summary>
		public int WRITE_FILE_HEADER(int cd,int format_type)
		{
			byte[] data_p=new byte[10];
			switch(format_type)
			{
			case 1:// UTF-8
				data_p[0]=0xef;
				data_p[1]=0xbb;
				data_p[2]=0xbf;
				SMOVE(cd,0);
				WRITE(cd,data_p,0,3);
				break;
			case 2:// UTF-16BE
				data_p[0]=0xfe;
				data_p[1]=0xff;
				SMOVE(cd,0);
				WRITE(cd,data_p,0,2);
				break;
			case 3:// UTF-16LE
				data_p[0]=0xff;
				data_p[1]=0xfe;
				SMOVE(cd,0);
				WRITE(cd,data_p,0,2);
				break;
			case 4:// UTF-32BE
				data_p[0]=0x00;
				data_p[1]=0x00;
				data_p[2]=0xfe;
				data_p[3]=0xff;
				SMOVE(cd,0);
				WRITE(cd,data_p,0,4);
				break;
			case 5:// UTF-32LE
				data_p[0]=0xff;
				data_p[1]=0xfe;
				data_p[2]=0x00;
				data_p[3]=0x00;
				SMOVE(cd,0);
				WRITE(cd,data_p,0,4);
				break;
			case 10:// BMP圖檔
				data_p[0]=0x42;
				data_p[1]=0x4d;
				SMOVE(cd,0);
				WRITE(cd,data_p,0,2);
				break;
			case 11:// PNG圖檔
					// 0x89 0x50 0x4E 0x47
				data_p[0]=0x89;
				data_p[1]=0x50;
				data_p[2]=0x4e;
				data_p[3]=0x47;
				SMOVE(cd,0);
				WRITE(cd,data_p,0,4);
				break;
			case 12:// JPG圖檔
				data_p[0]=0xff;
				data_p[1]=0xd8;
				data_p[2]=0xff;
				SMOVE(cd,0);
				WRITE(cd,data_p,0,3);
				break;
			}
			return 0;
		}

		// CREATE FOLDER
		// folder_name : 目錄名稱
		public int CREATE_FOLDER(string folder_name)
		{
			try
			{
				if(folder_name=="")
				{
					// CreateDirectory also succeeds when the folder already exists; other failures
					// are only logged.
					Directory.CreateDirectory(DOWNLOAD_PATH);
				}
				else
				{
					Directory.CreateDirectory(DOWNLOAD_PATH+"/"+folder_name);
				}
			}
			catch
			{
				Z_LOG(string.Format("Create directory fail: pathname={0}",folder_name));
			}
			return 0;
		}

		// GET SIZE
		public int GET_FILE_SIZE(int cd)
		{
			int idx1,idx2;
			if(cd<0 || cd>=MAX_FILE_CD)
			{
				Z_LOG("GET_FILE_SIZE("+cd+") 失敗");
				return -2;
			}
			// MOVE by 0 reports the current position without moving, so it can be restored after
			// seeking to the end.
			idx1=MOVE(cd,0);
			idx2=EMOVE(cd,0);
			SMOVE(cd,idx1);
			// The end position from EMOVE is the file length.
			return idx2;
		}

		// ARRAY GET BYTE
		public byte ARRAY_GET_BYTE(ref byte[] data_p,ref int idx)
		{
			byte data=data_p[idx];
			idx++;
			return data;
		}

		// ARRAY GET SHORT(intel cpu)
		public short ARRAY_GET_SHORT(ref byte[] data_p,ref int idx)
		{
			short data=0;
			// Little-endian and unchecked; an idx too close to the array end throws
			// IndexOutOfRangeException.
			data=(short)((data_p[idx+1]<<8)|(data_p[idx+0]<<0));
			idx+=2;
			return data;
		}

		// ARRAY GET INT(intel cpu)
		public int ARRAY_GET_INT(ref byte[] data_p,ref int idx)
		{
			int data=0;
			// Reads the same little-endian layout as READ_INT, then advances idx past the four
			// bytes.
			data=(data_p[idx+3]<<24)|(data_p[idx+2]<<16)|(data_p[idx+1]<<8)|(data_p[idx+0]<<0);
			idx+=4;
			return data;
		}

		// ARRAY GET INT64(intel cpu)
		public long ARRAY_GET_INT64(ref byte[] data_p,ref int idx)
		{
			long data=0;
			data=((long)data_p[idx+7]<<56)|((long)data_p[idx+6]<<48)|((long)data_p[idx+5]<<40)|((long)data_p[idx+4]<<32)|
				((long)data_p[idx+3]<<24)|((long)data_p[idx+2]<<16)|((long)data_p[idx+1]<<8)|((long)data_p[idx+0]<<0);
			idx+=8;
			return data;
		}

		// ARRAY GET FLOAT
		public float ARRAY_GET_FLOAT(ref byte[] data_p,ref int idx)
		{
			float data=0;
			data=BitConverter.ToSingle(data_p,idx);
			idx+=4;
			return data;
		}

		// ARRAY GET DOUBLE
		public double ARRAY_GET_DOUBLE(ref byte[] data_p,ref int idx)
		{
			double data=0;
			data=BitConverter.ToDouble(data_p,idx);
			idx+=8;
			return data;
		}

		// ARRAY GET BYTE BUFFER
		public int ARRAY_GET_BYTES(ref byte[] data_p,ref int idx,ref byte[] target_p,int target_idx,int byte_num)
		{
			Z_memcpy(data_p,idx,target_p,target_idx,byte_num);
			// idx is advanced by ref so successive ARRAY_GET calls walk through the buffer.
			idx+=byte_num;
			return 0;
		}

		// 交換整數
		public static int Z_SWAP(ref int a,ref int b)
		{
			int i;
			i=a;
			a=b;
			b=i;
			return 0;
		}

		// 交換浮點數
		public static int Z_SWAP(ref float a,ref float b)
		{
			float i;
			i=a;
			a=b;
			b=i;
			return 0;
		}

		// 交換三軸
		public static int Z_SWAP(ref Vector3 a,ref Vector3 b)
		{
			Vector3 i;
			i=a;
			a=b;
			b=i;
			return 0;
		}
		// 交換顏色
		public static int Z_SWAP(ref Color a,ref Color b)
		{
			Color i;
			i=a;
			a=b;
			b=i;
			return 0;
		}

		// 萬國碼 轉 UTF8
		public int Unicode_TO_UTF8(ref string source_p,ref byte[] target_p)
		{
			int i,j;
			ushort source;
			j=0;
			// Encodes each UTF-16 char on its own into 1 to 3 bytes; target_p must hold up to
			// three bytes per char plus a terminator.
			for(i=0;i<source_p.Length;i++)
			{
				source=source_p[i];
				if(source<=127)
				{
					if(source==0)
					{
						// An embedded NUL char ends the conversion early.
						break;
					}
					target_p[j]=(byte)source;
					j++;
					continue;
				}
				ushort source2;
				if(source<=0x07ff)
				{
					// Two-byte form, e.g. U+00E9 becomes 0xC3 0xA9: 0xE9>>6 = 3, 3|0xC0 = 0xC3,
					// and 0xE9&0x3F = 0x29, 0x29|0x80 = 0xA9.
					source2=source;
					source2>>=6;
					source2|=192;
					target_p[j]=(byte)source2;
					source2=(ushort)(source & 0x3f);
					source2|=128;
					target_p[j+1]=(byte)source2;
					j+=2;
					continue;
				}
				// Three-byte form, e.g. U+4E2D becomes 0xE4 0xB8 0xAD.
				source2=source;
				source2>>=12;
				source2|=224;
				target_p[j]=(byte)source2;
				source2=source;
				source2>>=6;
				source2&=0x3f;
				source2|=128;
				target_p[j+1]=(byte)source2;
				source2=(ushort)(source & 0x3f);
				source2|=128;
				target_p[j+2]=(byte)source2;
				j+=3;
			}
			// A zero terminator is written after the text but not counted in the returned length.
			target_p[j]=0;
			return j;
		}

		// 檔案序號結構
		private class FILE_CD_STRUCT
		{
			/// <summary>
			/// CODE is 0 for a free slot and 1 for an open one; FS or TA is the data source; IDX is
			/// the read position for assets and the cache; FILE_SIZE and DATA_p are the cache that
			/// only FAST_OPENI fills.
			/// </summary>
			public int CODE;
			public FileStream FS;
			public TextAsset TA;
			public int IDX;
			public int FILE_SIZE;
			public byte[] DATA_p;
		}

	}
}
