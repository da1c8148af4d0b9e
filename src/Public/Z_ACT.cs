/*
 * Stores frame-by-frame sprite animations and drives on-screen objects that play them through NGUI
 * sprites. Animations ("acts") live in a three-level table (group, stream, act) addressed by one
 * packed integer, and each act holds a linked list of frames with per-frame durations. Objects
 * live in the OBJ array, and each has a linked chain of option children. Each object tweens
 * position, scale and rotation and runs a hover/press state machine that picks which act to show.
 * INIT must run before Update. Each Update then reads the mouse, advances every object in
 * COUNT_ALL_OBJ, draws them into a reused UISprite pool with SHOW_OBJ1, and keeps the hit found in
 * that pass for the next frame's state machine.
 */
using UnityEngine;

namespace Public{
	/// <summary>
	/// Start reads a UIWidget from the same GameObject, and every sprite this component draws is
	/// created as a child of that widget's GameObject at the widget's depth.
	/// </summary>
	public class Z_ACT : MonoBehaviour{
		//最大描繪動作系統
		const int MAX_ZDRAW_ACT=16;
		//同個物件底下的最大動作群
		const int MAX_ACT_STREAM_GROUP=256;
		//同個動作群底下要必須在一次執行幾隻動作
		const int MAX_ACT_STREAM=256;
		//動作底下的張數(子圖)
		const int MAX_ONE_ACT=256;
		//自動計時模式的時間基準
		const double AUTO_TIMER=-1;

		//動作代號編碼時的起始位移站存
		const int SD_TYPE_BIT_START=28;
		//動作代號編碼時的種類站存
		const int SD_TYPE_MASK=0xf;//0x0000f
		//動作代號編碼時的遮罩值
		const int SD_MASK=0x0fffffff;//> 28


		//1個渲染動作號碼,包含了 動作群代號 動作代號 子圖代號



		//計時器
		double PUBLIC_TIMER_d;

		//動作中每子圖的預設1張時間
		double DEFAULT_ACT_DRAW_TIMER_d;

		//每個物件的動作預設時間
		double DEFAULT_OBJ_TIMER_d;



		//1個動作中,所擁有的單張子圖
		public class ACT_DRAW_STRUCT{
			public float X,Y;//左下角0,0開始算起//透過 新建域時會自動丟入X Y軸
			/// <summary>
			/// SHOW_OBJ1 subtracts this pivot from the frame's X,Y before the act and object
			/// transforms apply, so this point becomes the frame's origin.
			/// </summary>
			public float CEN_X,CEN_Y;//以此為軸心
			public float RA;//旋轉角度
			public string ATLAS_NAME;
			public string SPRITE_NAME;			
			public UIAtlas ATLAS_p;
			/// <summary>
			/// Seconds this frame stays on screen. CREATE_ACT_DRAW sets it to
			/// DEFAULT_ACT_DRAW_TIMER_d times keep_fps, so at 30 fps a keep_fps of 3 gives 0.1 s.
			/// </summary>
			public double TIMER_d;

			//指向下張
			public ACT_DRAW_STRUCT NEXT_ACT_DRAW;			
		}

		
		//1個動作環,IDLE,RUN這種動作環
		public class ACT_STRUCT{
			/// <summary>
			/// The act's pivot, scale and rotation are applied to every frame in SHOW_OBJ1 before
			/// the owning object's own transform. CREATE_ACT starts the scale at 1.
			/// </summary>
			public float CEN_X,CEN_Y;//動作內所有的圖檔共用 中心點 //影像的中心點
			public float SC_X,SC_Y;//動作內所有的圖檔共用 縮放比 //影像的縮放比例
			public float RA;//動作內所有的圖檔共用 旋轉角度
			/// <summary>
			/// Kept equal to the length of the NEXT_ACT_DRAW list by RECOUNT_ACT_ALL_TIMER, which
			/// runs after every insert or removal.
			/// </summary>
			public int ALL_ACT_DRAW;//記錄目前動作中共有幾張子圖
			/// <summary>
			/// Bit 0 marks a looping act. SET_ACT_LOOP_FL sets it, and GET_ACT_DRAW and
			/// COUNT_ALL_OBJ wrap the play time when it is on.
			/// </summary>
			public int MODE;
			/// <summary>
			/// Sum of every frame's TIMER_d. The looping and end-of-act checks compare play time
			/// against this value.
			/// </summary>
			public double ALL_TIMER_d;//下面子圖的總合時間
			public double NOW_TIMER_d;

			//指向第1張子圖
			public ACT_DRAW_STRUCT NEXT_ACT_DRAW;
		}

		//1個動作流,代表有的事件觸發,有的是由映射而來的
		public class ACT_STREAM_STRUCT{
			//毫秒
			public double LAST_USE_TIMER;

			//每個ACT是否已經編定
			public byte[] ONE_ACT_FL=new byte[MAX_ONE_ACT];

			//指向1個動作環(MAX_ONE_ACT 決定動作的最大數量)
			public ACT_STRUCT[] ONE_ACT=new ACT_STRUCT[MAX_ONE_ACT];
		}

		//每個1動作代號(MAX_ACT_STREAM 決定 動作流的數量)
		public class ACT_STREAM_GROUP_STRUCT{
			//這個動作流是否已經編定
			public byte[] ACT_STREAM_FL=new byte[MAX_ACT_STREAM_GROUP];
			//指向動作流
			public ACT_STREAM_STRUCT[] ACT_STREAM=new ACT_STREAM_STRUCT[MAX_ACT_STREAM_GROUP];
		}
		//動作流表頭
		public struct ACT_STREAM_GROUP_HEAD_STRUCT{
			//這個動作流是否已經編定
			public byte[] ACT_STREAM_GROUP_FL;
			/// <summary>
			/// Both arrays are created in INIT with 4096 entries, one per value of the 12-bit group
			/// field of an act number.
			/// </summary>
			public ACT_STREAM_GROUP_STRUCT[] ACT_STREAM_GROUP;
		}

		//動作流表頭
		public ACT_STREAM_GROUP_HEAD_STRUCT ACT_STREAM_GROUP_HEAD;




		//在每個OBJECT上面的狀態 LOCATION,SIZE,VIEW(當在 正在使用的物件 就會丟入動作,不需使用時,指向負1)
		public struct STATE_STRUCT{
			//物件的拉緩衝座標
			public float X,Y;

			//物件的動作代號
			public int SD;
		}

		//動態執行個體化物件控制區(shotcut 每個物件的上限值,當總量超過上限時,該優先序為1時等級列為X或者刪除) ( 動作代號 動畫流代號 動作群代號 ) 計數器
		public class OBJ_STRUCT{
			//物件區域是否需要動作
			public int CODE;

			//物件的控制代號
			public int ID;

			//同個物件下的控制器(預定大部分物件都是-1)
			public int OPTIONS;

			//動作代號編碼
			public int SD;


			//位置的變換值(中心點)
			public float X,Y;//現在位置
			/// <summary>
			/// X1,Y1 is the tween's start and X2,Y2 its target. COUNT_ALL_OBJ sets X = X1 + (X2 -
			/// X1) * NOW_MOVE_TIMER_d / ALL_MOVE_TIMER_d.
			/// </summary>
			public float X1,Y1;//最後一次未完成的XY位置
			public float X2,Y2;//需求移至的XY位置

			//放大縮小的變換值
			public float SC_X,SC_Y;//現在放大
			public float SC_X1,SC_Y1;//最後一次未完成的放大縮小量
			public float SC_X2,SC_Y2;//需求放大縮小量

			//中心點的位移量
			public float CEN_X,CEN_Y;//需求以腳底位置為中心點

			//旋轉的變換值
			public float RA,RA1,RA2;//靜態位置,最後一次未完成的旋轉位置,需求旋轉的位置
			/// <summary>
			/// Added to RA once per Update, not scaled by elapsed time. While it is non-zero it
			/// overrides the timed rotation tween.
			/// </summary>
			public float ADD_RA;

			//顏色的變換值
			public float R,G,B,A;//紅線 綠線 藍線 黑白線



			//物件加量計時器
			public double NOW_ACT_TIMER_d;//如為-1則是不需要計數,鎖定在當步驟未完成 //用來計算動畫切換的計時器
			public double NOW_MOVE_TIMER_d;//被指定移動或放大縮小的計算器
			/// <summary>
			/// A tween runs only while the NOW timer is below the ALL timer. The TO_ helpers set
			/// both to the same value to end a tween at once.
			/// </summary>
			public double ALL_MOVE_TIMER_d;//需求得移動時間,如為0則直接瞬移至指定位置
			public double NOW_SC_TIMER_d;//被指定移動或放大縮小的計算器
			public double ALL_SC_TIMER_d;//需求得移動時間,如為0則直接瞬移至指定位置
			public double NOW_RA_TIMER_d;//被指定移動或放大縮小的計算器
			public double ALL_RA_TIMER_d;//需求得移動時間,如為0則直接瞬移至指定位置



			/// <summary>
			/// FL bit 1 requests automatic removal once the act has played through and the move
			/// tween has ended. Bit 4 is set by COUNT_ALL_OBJ when that happens and triggers the
			/// removal. In MENU_FL, bit 1 marks a menu whose options are hit-tested, and bit 2
			/// keeps the chosen option in its state.
			/// </summary>
			public int FL;
			//由功能單位新建的頁面為1
			public int MENU_FL;
			//物件在計算完成後的子圖指向
			public UIAtlas ATLAS_p;//現在渲染的圖集
			/// <summary>
			/// Copied from the current frame's SPRITE_NAME in each COUNT_ALL_OBJ pass. SHOW_OBJ1
			/// draws the object only when this and ATLAS_p are both set.
			/// </summary>
			public string SPRING_NAME;//現在渲染的子圖名

			//目前狀態所執行的動作
			public ACT_STRUCT ACT_p;
			//目前狀態所顯示的子圖
			public ACT_DRAW_STRUCT ACT_DRAW_p;

			//不同操作方式的控制


			//指向下一組控制器
			public OBJ_STRUCT NEXT_OPTIONS_p;


			//4個狀態套用/換動作
			//用來顯示的狀態引擎
			public int STATE;

			//每個選項的狀態存放處
			public STATE_STRUCT[] STATE_p=new STATE_STRUCT[4];


			//多重程式段的答案
			public int ANS;
			
		}

		//總共要處理到最多的控制器
		public int ALL_OBJ;
		/// <summary>
		/// Slots 0..ALL_OBJ-1 have been handed out. A deleted object keeps its slot with CODE 0
		/// until REFRESH_OBJ compacts the array, and slot objects are reused rather than
		/// reallocated.
		/// </summary>
		OBJ_STRUCT[] OBJ;

		//畫面上使用的子圖
		int MAX_UISPRITE;
		/// <summary>
		/// ALL_UISPRITE counts the sprites drawn last frame. NEW_ALL_UISPRITE is the next free pool
		/// index during the current draw pass.
		/// </summary>
		public int ALL_UISPRITE;
		int NEW_ALL_UISPRITE;
		public UISprite[] UISPRITE;

		//滑鼠位置
		float MOUSE_X;
		float MOUSE_Y;
		/// <summary>
		/// Per button, index 0 left, 1 right, 2 middle. Update sets 1 only on the transition from 0
		/// and resets to 0 on release. An option that acts on a press sets 2, so one click selects
		/// only once.
		/// </summary>
		int[] MOUSE_KEY;//0:無鍵 1:按下 2:按住

		//按鈕的相關複製處
		int LAST_SELECT_OBJ_ID;
		/// <summary>
		/// The LAST_ pair is the hit from the previous frame, read by COUNT_ALL_OBJ. The S_ pair is
		/// filled by SHOW_OBJ1 during the current draw. -1 means nothing was hit.
		/// </summary>
		int LAST_SELECT_OPTIONS;
		int S_SELECT_OBJ_ID;
		int S_SELECT_OPTIONS;
		Vector3 S_VECTOR3;

		/// <summary>
		/// The widget the sprites attach to and whose position and z rotation convert the mouse
		/// into local coordinates. GET_ME can also set it.
		/// </summary>
		UIWidget WIDGET_p;
		Camera CAMERA_p;
		
		/// <summary>
		/// Unity calls this once. It sets every selection id to -1 so the first state update sees
		/// no hover.
		/// </summary>
		public void Start(){
			WIDGET_p=this.GetComponent<UIWidget>();
			LAST_SELECT_OBJ_ID=-1;
			LAST_SELECT_OPTIONS=-1;
			S_SELECT_OBJ_ID=-1;
			S_SELECT_OPTIONS=-1;
		}

		/// <summary>
		/// Creates the act table and the object and sprite arrays. It must run before the first
		/// Update that finds a camera, because Update indexes MOUSE_KEY and OBJ. Calling it again
		/// drops every existing act and object.
		/// </summary>
		public int INIT(int max_obj,int max_uisprite){
			Debug.Log("初始化 動作 管理系統");
			
			MOUSE_KEY=new int[3];

			
#region 初始化動作結構
			// 4096 is the number of distinct values of the 12-bit group field in an act number.
			ACT_STREAM_GROUP_HEAD.ACT_STREAM_GROUP_FL=new byte[4096];
			ACT_STREAM_GROUP_HEAD.ACT_STREAM_GROUP=new ACT_STREAM_GROUP_STRUCT[4096];

			PUBLIC_TIMER_d=0;
			// Frames default to 1/30 s each, and object tweens default to 0.2 s.
			DEFAULT_ACT_DRAW_TIMER_d=1/30.0;
			DEFAULT_OBJ_TIMER_d=0.2f;

			for(int i=0;i<4096;i++){
				ACT_STREAM_GROUP_HEAD.ACT_STREAM_GROUP[i]=null;
				ACT_STREAM_GROUP_HEAD.ACT_STREAM_GROUP_FL[i]=0;
			}
#endregion

#region 初始化 OBJ控制區
			ALL_OBJ=0;
			OBJ=new OBJ_STRUCT[max_obj];

			MAX_UISPRITE=max_uisprite;
			ALL_UISPRITE=0;
			UISPRITE=new UISprite[MAX_UISPRITE];
#endregion
			return 0;
		}

		/// <summary>
		/// Affects only frames created or reset afterwards, because each frame copies the default
		/// into its own TIMER_d. For example, fps 60 gives 1/60 s.
		/// </summary>
		public int SET_DEFAULT_FPS(int fps){
			DEFAULT_ACT_DRAW_TIMER_d=1.0/fps;
			return 0;
		}

		//釋出動作流群系統-全部刪除
		int RELEASE_ACT_STREAM_GROUP_HEAD(){
			// Releases all 4096 groups. Each call clears the group's flag even when the group was
			// never created.
			for(int i=0;i<4096;i++){
				RELEASE_ACT_STREAM_GROUP(i);
			}
			return 0;
		}
		//釋出指定ZDRAW系統-刪除指定群號下的所有動作流群
		int RELEASE_ZDRAW_ACT(int zdraw_act_code){
			// Releases the 256 consecutive groups starting at 256 * zdraw_act_code. For example,
			// code 2 frees groups 512 to 767.
			int i;
			int j=MAX_ACT_STREAM*zdraw_act_code;
			for(i=0;i<MAX_ACT_STREAM;i++){
				RELEASE_ACT_STREAM_GROUP(j+i);
			}
			return 0;
		}
		//釋出指定動作流群-刪除指定動作流群
		int RELEASE_ACT_STREAM_GROUP(int act_stream_group_code){
			// Releases all 256 streams before dropping the group itself, then clears the group
			// flag that SCAN_ACT_NUM checks.
			ACT_STREAM_GROUP_STRUCT ACT_STREAM_GROUP_p=GET_ACT_STREAM_GROUP_1(act_stream_group_code);
			if(ACT_STREAM_GROUP_p!=null){
				for(int i=0;i<MAX_ACT_STREAM_GROUP;i++){
					RELEASE_ACT_STREAM(act_stream_group_code,i);
				}
				ACT_STREAM_GROUP_HEAD.ACT_STREAM_GROUP[act_stream_group_code]=null;
			}
			ACT_STREAM_GROUP_HEAD.ACT_STREAM_GROUP_FL[act_stream_group_code]=0;
			return 0;
		}

		//釋出指定動作流群的指定動作流-刪除指定動作流群的指定動作流
		int RELEASE_ACT_STREAM(int act_stream_group_code,int act_stream_code){
			// Returns -2 when the group does not exist. Otherwise it deletes all 256 acts of the
			// stream, drops the stream and clears its flag.
			ACT_STREAM_GROUP_STRUCT ACT_STREAM_GROUP_p=ACT_STREAM_GROUP_HEAD.ACT_STREAM_GROUP[act_stream_group_code];
			if(ACT_STREAM_GROUP_p==null){return -2;}

			ACT_STREAM_STRUCT ACT_STREAM_p=GET_ACT_STREAM(ref ACT_STREAM_GROUP_p,act_stream_code);
			if(ACT_STREAM_p!=null){
				int i;
				for(i=0;i<MAX_ONE_ACT;i++){
					DEL_ONE_ACT(act_stream_group_code,act_stream_code,i);
				}
				ACT_STREAM_GROUP_p.ACT_STREAM[act_stream_code]=null;
			}
			ACT_STREAM_GROUP_p.ACT_STREAM_FL[act_stream_code]=0;
			return 0;
		}

		//刪除指定動作中的全部渲染-該 OBJECT(某個動作流群 某個動作流 某個動作)
		int DEL_ACT_STREAM(int act_num){
			// Clearing the low 8 bits gives the number of act 0 in the same stream, so the loop
			// deletes all 256 acts of that stream. The stream's flag is then cleared, but the
			// stream object stays in the table.
			act_num&=-256;
			ACT_STREAM_GROUP_STRUCT ACT_STREAM_GROUP_p;
			ACT_STREAM_STRUCT ACT_STREAM_p;

			int i;
			for(i=0;i<256;i++){
				DEL_ONE_ACT(act_num+i);
			}

			int act_stream_group_code;
			int act_stream_code;
			int one_act_code;
			ACT_NUM_TO_INDEX(act_num,out act_stream_group_code,out act_stream_code,out one_act_code);

			ACT_STREAM_GROUP_p=GET_ACT_STREAM_GROUP(act_num);
			if(ACT_STREAM_GROUP_p!=null){
				ACT_STREAM_p=GET_ACT_STREAM(act_stream_group_code,act_stream_code);
				if(ACT_STREAM_p!=null){
					ACT_STREAM_GROUP_p.ACT_STREAM_FL[act_stream_code]=0;
				}
			}
			return 0;
		}



		//刪除指定的動作
		int DEL_ONE_ACT(int act_stream_group_code,int act_stream_code,int one_act_code){
			// Removes frame 0 repeatedly until DEL_ACT_DRAW reports an empty list with -2, then
			// drops the act and clears its flag. Returns -2 if the stream is missing.
			ACT_STREAM_STRUCT ACT_STREAM_p=GET_ACT_STREAM(act_stream_group_code,act_stream_code);
			if(ACT_STREAM_p==null){return -2;}
			ACT_STRUCT ACT_p=GET_ACT_STRUCT(ref ACT_STREAM_p,one_act_code);
			if(ACT_p!=null){
				while(true){
					int ret=DEL_ACT_DRAW(ref ACT_p, 0);
					if(ret==-2){break;}
				}
				ACT_STREAM_p.ONE_ACT[one_act_code]=null;
			}
			ACT_STREAM_p.ONE_ACT_FL[one_act_code]=0;
			return 0;
		}
		//整併
		int DEL_ONE_ACT(int act_num){
			// Unpacks a packed act number and deletes that act through the index overload.
			int act_stream_group_code;
			int act_stream_code;
			int one_act_code;
			ACT_NUM_TO_INDEX(act_num,out act_stream_group_code,out act_stream_code,out one_act_code);
			return DEL_ONE_ACT(act_stream_group_code,act_stream_code,one_act_code);
		}
		
		/// <summary>
		/// Unlinks the frame at zero-based index draw_code and recounts the act's totals. For
		/// example, draw_code 2 walks two links and removes the third frame. Returns -2 for a null
		/// act, an empty list, or an index past the end, and DEL_ONE_ACT depends on that value to
		/// stop.
		/// </summary>
		int DEL_ACT_DRAW(ref ACT_STRUCT act_p,int draw_code){
			ACT_DRAW_STRUCT draw_before_p=null;
			ACT_DRAW_STRUCT draw_now_p=null;
			int next_draw_count=0;
			if(act_p==null){return -2;}
			draw_before_p=null;
			draw_now_p=act_p.NEXT_ACT_DRAW;
			if(draw_now_p==null){return -2;}

			while(draw_code > 0){
				draw_before_p=draw_now_p;
				draw_now_p=draw_now_p.NEXT_ACT_DRAW;
				if(draw_now_p==null){return -2;}
				next_draw_count++;
				if(next_draw_count>=draw_code){break;}
			}
			if(draw_before_p==null){
				act_p.NEXT_ACT_DRAW=draw_now_p.NEXT_ACT_DRAW;
			}else{
				draw_before_p.NEXT_ACT_DRAW=draw_now_p.NEXT_ACT_DRAW;
			}
			draw_now_p=null;
			RECOUNT_ACT_ALL_TIMER(ref act_p);
			return 0;
		}

		int DEL_ACT_DRAW(int act_num,int act_draw_num){
			ACT_STRUCT act_p=GET_ACT_STRUCT(act_num);
			if(act_p==null){return -2;}
			return DEL_ACT_DRAW(ref act_p,act_draw_num);
		}
		
		/// <summary>
		/// Resets a frame to its defaults, including the current default duration, and clears its
		/// link. The caller must restore NEXT_ACT_DRAW if the frame is still in a list.
		/// </summary>
		int ACT_DRAW_INIT(ACT_DRAW_STRUCT draw_p){
			draw_p.X=0;
			draw_p.Y=0;
			draw_p.CEN_X=0;
			draw_p.CEN_Y=0;
			draw_p.RA=0;
			draw_p.ATLAS_NAME=null;
			draw_p.SPRITE_NAME=null;
			draw_p.ATLAS_p=null;
			draw_p.TIMER_d=DEFAULT_ACT_DRAW_TIMER_d;
			draw_p.NEXT_ACT_DRAW=null;
			return 0;
		}		
		
		//轉換索引碼為動作群 動作 子圖
		int ACT_NUM_TO_INDEX(int act_num,out int act_stream_group_code,out int act_stream_code,out int one_act_code){

			// After masking off the top 4 bits, the layout is group in bits 16-27, stream in bits
			// 8-15 and act in bits 0-7. For example, 0x00010203 gives group 1, stream 2, act 3.
			act_num&=SD_MASK;
			act_stream_group_code = (act_num>>8)/MAX_ACT_STREAM_GROUP ;
			act_stream_code = (act_num>>8)%MAX_ACT_STREAM_GROUP ;
			one_act_code = act_num&0xff;
			
			return 0;
		}
		
		
		/// <summary>
		/// Walks the frame list and rebuilds ALL_ACT_DRAW and ALL_TIMER_d from scratch. Every
		/// method that changes a frame list calls it afterwards.
		/// </summary>
		double RECOUNT_ACT_ALL_TIMER(ref ACT_STRUCT act_p){
			ACT_DRAW_STRUCT act_draw_p;

			act_draw_p=act_p.NEXT_ACT_DRAW;
			act_p.ALL_ACT_DRAW=0;
			act_p.ALL_TIMER_d=0;
			while(act_draw_p!=null){
				act_p.ALL_TIMER_d+=act_draw_p.TIMER_d;
				act_draw_p=act_draw_p.NEXT_ACT_DRAW;
				act_p.ALL_ACT_DRAW++;
			}

			return 0;
		}
		
		//子圖號碼轉換為子圖時間
/*********************************
【回傳】
是子圖的時間
**********************************/
		double ACT_DRAW_TO_TIMER(ref ACT_STRUCT act_p,int act_draw_code){
			// Returns the time at which frame act_draw_code starts. With frames of 0.1 and 0.2 s,
			// index 1 gives 0.1. An index past the end gives the total, and a null act gives 0.
			if(act_p==null){return 0;}

			ACT_DRAW_STRUCT act_draw_p=act_p.NEXT_ACT_DRAW;
			int draw_code=0;
			double timer_d=0;
			while(act_draw_p!=null){
				if(draw_code==act_draw_code){
					return timer_d;
				}
				timer_d+=act_draw_p.TIMER_d;
				draw_code++;
				act_draw_p=act_draw_p.NEXT_ACT_DRAW;
			}
			return timer_d;
		}

		double ACT_DRAW_TO_TIMER(int act_stream_group_code,int act_stream_code,int one_act_code,int act_draw_code){
			ACT_STRUCT act_p=GET_ACT_STRUCT(act_stream_group_code,act_stream_code,one_act_code);
			return ACT_DRAW_TO_TIMER(ref act_p,act_draw_code);
		}
		double ACT_DRAW_TO_TIMER(int act_num,int act_draw_code){
			int act_stream_group_code;
			int act_stream_code;
			int one_act_code;
			ACT_NUM_TO_INDEX(act_num,out act_stream_group_code,out act_stream_code,out one_act_code);
			return ACT_DRAW_TO_TIMER(act_stream_group_code,act_stream_code,one_act_code,act_draw_code);
		}




		//時間轉換為子圖號碼
/*********************************
【回傳】
正確範圍內則傳回輸入的計時範圍所對應的子圖號碼
超過範圍則為最後一張子圖號碼
**********************************/
		int TIMER_TO_ACT_DRAW(ref ACT_STRUCT act_p,double now_timer){
			// Returns the frame whose time span contains now_timer. With frames of 0.1, 0.2 and
			// 0.1 s, time 0.15 falls into frame 1 because 0.15 < 0.3. Any time at or past 0.4
			// gives the last frame, 2. An empty or null act gives 0.
			if(act_p==null){return 0;}

			ACT_DRAW_STRUCT act_draw_p=act_p.NEXT_ACT_DRAW;
			int draw_code=0;
			double timer_d=0;
			while(act_draw_p!=null){
				timer_d+=act_draw_p.TIMER_d;
				if(now_timer < timer_d){
					return draw_code;
				}

				draw_code++;
				act_draw_p=act_draw_p.NEXT_ACT_DRAW;
			}
			draw_code=act_p.ALL_ACT_DRAW-1;
			if(draw_code<0){draw_code=0;}
			return draw_code;
		}

		int TIMER_TO_ACT_DRAW(int act_stream_group_code,int act_stream_code,int one_act_code,double now_timer){
			ACT_STRUCT act_p=GET_ACT_STRUCT(act_stream_group_code,act_stream_code,one_act_code);
			return TIMER_TO_ACT_DRAW(ref act_p,now_timer);
		}
		int TIMER_TO_ACT_DRAW(int act_num,double now_timer){
			int act_stream_group_code;
			int act_stream_code;
			int one_act_code;
			ACT_NUM_TO_INDEX(act_num,out act_stream_group_code,out act_stream_code,out one_act_code);
			return TIMER_TO_ACT_DRAW(act_stream_group_code,act_stream_code,one_act_code,now_timer);
		}



		//時間轉換為子圖號碼-絕對號碼
/*********************************
【回傳】
正確範圍內則傳回輸入的計時範圍所對應的子圖號碼
超過範圍則為 -1
**********************************/
		int TIMER_TO_ACT_DRAW1(ref ACT_STRUCT act_p,double now_timer){
			// Matches only a time that exactly equals a frame's start, using floating-point
			// equality. Otherwise it returns -1, and a null act gives 0.
			if(act_p==null){return 0;}

			ACT_DRAW_STRUCT act_draw_p=act_p.NEXT_ACT_DRAW;
			int draw_code=0;
			double timer_d=0;
			while(act_draw_p!=null){
				if(now_timer == timer_d){
					return draw_code;
				}
				timer_d+=act_draw_p.TIMER_d;
				draw_code++;
				act_draw_p=act_draw_p.NEXT_ACT_DRAW;
			}
			return -1;
		}

		int TIMER_TO_ACT_DRAW1(int act_stream_group_code,int act_stream_code,int one_act_code,double now_timer){
			ACT_STRUCT act_p=GET_ACT_STRUCT(act_stream_group_code,act_stream_code,one_act_code);
			return TIMER_TO_ACT_DRAW1(ref act_p,now_timer);
		}
		
#region 動作區域
//建立動作的單一渲染區域
		public int CREATE_ACT_DRAW(int act_num,int act_draw_code,string atlas_name,string sprite_name,float x,float y,int keep_fps){
			int create_ret=CREATE_ACT_DRAW(act_num,act_draw_code,0);
			if(create_ret!=0){return create_ret;}
			ACT_STRUCT act_p=GET_ACT_STRUCT(act_num);
			if(act_p==null){return -2;}
			ACT_DRAW_STRUCT act_draw_p=GET_ACT_DRAW(ref act_p,act_draw_code);

			//如果渲染中沒有現在的檔名,就用獲取檔名的位置
			if(atlas_name!=act_draw_p.ATLAS_NAME){
				act_draw_p.ATLAS_p=SPECIAL_DRAW.GET_ATLAS(atlas_name);
				act_draw_p.ATLAS_NAME=atlas_name;
			}
			act_draw_p.X=x;
			act_draw_p.Y=y;
			act_draw_p.SPRITE_NAME=sprite_name;
			act_draw_p.TIMER_d=DEFAULT_ACT_DRAW_TIMER_d * keep_fps;
			
			RECOUNT_ACT_ALL_TIMER(ref act_p);
			return 0;
		}

		/// <summary>
		/// Sets bit 0 of MODE and then flips it back when fl is 0, so any non-zero fl turns looping
		/// on. A missing act is ignored and still returns 0.
		/// </summary>
		public int SET_ACT_LOOP_FL(int act_num,int fl){
			ACT_STRUCT act_p=GET_ACT_STRUCT(act_num);
			if(act_p==null){return 0;}

			act_p.MODE|=1;
			if(fl==0){act_p.MODE^=1;}
			
			return 0;
		}

		//暫時性的動作系統(預不支援動作塗編)
		int CREATE_ACT_DRAW(int  act_num,int act_draw_code,int mode){
			// Unpacks the act number and forwards to CREATE_ACT_DRAW1 with the given insert mode.
			int act_stream_group_code;
			int act_stream_code;
			int one_act_code;
			ACT_NUM_TO_INDEX(act_num,out act_stream_group_code,out act_stream_code,out one_act_code);

			int ret=CREATE_ACT_DRAW1(act_stream_group_code,act_stream_code,one_act_code,act_draw_code,mode);
			return ret;
		}

		//建立動作的單一渲染區域
		int CREATE_ACT_DRAW1(int act_stream_group_code,int act_stream_code,int one_act_code,int act_draw_code,int mode){
			// Indices must be in 0..255 at every level, so only groups 0 to 255 can be created
			// here. Missing group, stream and act levels are built on demand.
			int i;
			if(act_stream_group_code<0  ){return -2;}
			if(act_stream_group_code>=MAX_ACT_STREAM_GROUP  ){return -2;}
			if(act_stream_code<0  ){return -2;}
			if(act_stream_code>=MAX_ACT_STREAM  ){return -2;}
			if(one_act_code<0  ){return -2;}
			if(one_act_code>=MAX_ONE_ACT  ){return -2;}


			ACT_STREAM_GROUP_STRUCT ACT_STREAM_GROUP_p;
			ACT_STREAM_STRUCT ACT_STREAM_p;
			ACT_STRUCT act_p;


			if(ACT_STREAM_GROUP_HEAD.ACT_STREAM_GROUP[act_stream_group_code]==null){
				ACT_STREAM_GROUP_HEAD.ACT_STREAM_GROUP[act_stream_group_code]=new ACT_STREAM_GROUP_STRUCT();
				ACT_STREAM_GROUP_p=ACT_STREAM_GROUP_HEAD.ACT_STREAM_GROUP[act_stream_group_code];
				if(ACT_STREAM_GROUP_p==null){return -2;}
				ACT_STREAM_GROUP_HEAD.ACT_STREAM_GROUP_FL[act_stream_group_code]=1;
				for(i=0;i<MAX_ACT_STREAM_GROUP;i++){
					ACT_STREAM_GROUP_p.ACT_STREAM[i]=null;
					ACT_STREAM_GROUP_p.ACT_STREAM_FL[i]=0;
				}
			}

			ACT_STREAM_GROUP_p=ACT_STREAM_GROUP_HEAD.ACT_STREAM_GROUP[act_stream_group_code];
			if(ACT_STREAM_GROUP_p.ACT_STREAM[act_stream_code]==null){
				ACT_STREAM_GROUP_p.ACT_STREAM[act_stream_code]=new ACT_STREAM_STRUCT();
				ACT_STREAM_p=ACT_STREAM_GROUP_p.ACT_STREAM[act_stream_code];
				if(ACT_STREAM_p==null){return -2;}
				ACT_STREAM_GROUP_p.ACT_STREAM_FL[act_stream_code]=1;
				for(i=0;i<MAX_ONE_ACT;i++){
					ACT_STREAM_p.ONE_ACT[i]=null;
					ACT_STREAM_p.ONE_ACT_FL[i]=0;
				}
			}
			ACT_STREAM_p=ACT_STREAM_GROUP_p.ACT_STREAM[act_stream_code];


			if(ACT_STREAM_p.ONE_ACT[one_act_code]==null){
				// Repacks the indices in the layout ACT_NUM_TO_INDEX reads, so CREATE_ACT resolves
				// the same slot.
				int act_code=	(act_stream_group_code * 65536)+
								(act_stream_code * 256)+
								one_act_code;
				act_p = CREATE_ACT(act_code);
			}
			act_p=ACT_STREAM_p.ONE_ACT[one_act_code];
			// The index may be at most the current frame count, where equal means append.
			if(act_draw_code > act_p.ALL_ACT_DRAW){return -2;}

			
			ACT_DRAW_STRUCT act_before_draw_p=null;
			ACT_DRAW_STRUCT act_now_p=act_p.NEXT_ACT_DRAW;
			if(act_draw_code==-1){act_draw_code=act_p.ALL_ACT_DRAW;}
			for(i=0;i<act_draw_code;i++){
				if(act_now_p==null){break;}
				act_before_draw_p=act_now_p;
				act_now_p=act_now_p.NEXT_ACT_DRAW;
			}
			// The loop stops early only if the list is shorter than ALL_ACT_DRAW says, which means
			// the count and the list disagree.
			if(i!=act_draw_code){
				Debug.Log("動作管理系統警告 , 張數量與計數器不符,增加子圖將造成失敗");
				return -2;
			}

			// At the end of the list a new frame is appended. Mode 2 inserts a new frame before
			// the one at the index. Any other mode resets the existing frame in place and keeps
			// its successor link.
			if(act_now_p==null){
				if(act_before_draw_p==null){
					act_p.NEXT_ACT_DRAW=new ACT_DRAW_STRUCT();
					if(act_p.NEXT_ACT_DRAW==null){
						Debug.Log("動作管理系統警告, 記憶體空間不足,新增張數失敗");
						return -2;
					}
					act_now_p=act_p.NEXT_ACT_DRAW;
				}else{
					act_before_draw_p.NEXT_ACT_DRAW=new ACT_DRAW_STRUCT();
					if(act_before_draw_p.NEXT_ACT_DRAW==null){
						Debug.Log("動作管理系統警告, 記憶體空間不足,新增張數失敗");
						return -2;
					}
					act_now_p=act_before_draw_p.NEXT_ACT_DRAW;
				}	
				act_now_p.TIMER_d=DEFAULT_ACT_DRAW_TIMER_d;
				act_p.ALL_ACT_DRAW+=1;
			}else if(mode==2){
				ACT_DRAW_STRUCT create_draw_p=new ACT_DRAW_STRUCT();
				if(create_draw_p==null){
					Debug.Log("動作管理系統警告, 記憶體空間不足,新增張數失敗");
					return -2;
				}
				if(act_before_draw_p==null){
					create_draw_p.NEXT_ACT_DRAW=act_p.NEXT_ACT_DRAW;
					act_p.NEXT_ACT_DRAW=create_draw_p;
				}else{
					create_draw_p.NEXT_ACT_DRAW=act_before_draw_p.NEXT_ACT_DRAW;
					act_before_draw_p.NEXT_ACT_DRAW=create_draw_p;
					act_before_draw_p=null;
				}	
				create_draw_p.TIMER_d=DEFAULT_ACT_DRAW_TIMER_d;
				create_draw_p=null;
				act_p.ALL_ACT_DRAW+=1;
			}else{
				ACT_DRAW_STRUCT draw_next=act_now_p.NEXT_ACT_DRAW;
				ACT_DRAW_INIT(act_now_p);
				act_now_p.NEXT_ACT_DRAW=draw_next;
			}
			RECOUNT_ACT_ALL_TIMER(ref act_p);
			return 0;
		}
		//時間轉換為子圖號碼-絕對號碼
/*********************************
【回傳】
正確範圍內則傳回輸入的計時範圍所對應的子圖號碼
超過範圍則為 -1
**********************************/
		int TIMER_TO_ACT_DRAW1(int act_num,double now_timer){
			// Unpacks the act number and forwards to the exact-start lookup.
			int act_stream_group_code;
			int act_stream_code;
			int one_act_code;
			ACT_NUM_TO_INDEX(act_num,out act_stream_group_code,out act_stream_code,out one_act_code);
			return TIMER_TO_ACT_DRAW1(act_stream_group_code,act_stream_code,one_act_code,now_timer);
		}

		//取得指定動作流群
		ACT_STREAM_GROUP_STRUCT GET_ACT_STREAM_GROUP_1(int act_stream_group_code){
			// No range check: the code must be in 0..4095, and the result is null when the group
			// was never created.
			return ACT_STREAM_GROUP_HEAD.ACT_STREAM_GROUP[act_stream_group_code];
		}
		
		//取得該 OBJECT(某個動作流群)
		ACT_STREAM_GROUP_STRUCT GET_ACT_STREAM_GROUP(int act_num){
			// Finds the group of a packed act number, ignoring its stream and act fields.
			int act_stream_group_code;
			int act_stream_code;
			int one_act_code;
			ACT_NUM_TO_INDEX(act_num,out act_stream_group_code,out act_stream_code,out one_act_code);
			return GET_ACT_STREAM_GROUP_1(act_stream_group_code);
		}


		//取得指定動作流群的
		ACT_STREAM_STRUCT GET_ACT_STREAM(ref ACT_STREAM_GROUP_STRUCT ACT_STREAM_GROUP_p,int act_stream_code){
			// Returns null for a null group. The stream code must be in 0..255.
			if(ACT_STREAM_GROUP_p==null){return null;}
			return ACT_STREAM_GROUP_p.ACT_STREAM[act_stream_code];
		}
		//取得該 OBJECT(某個動作流群 某個動作流)
		ACT_STREAM_STRUCT GET_ACT_STREAM(int act_stream_group_code,int act_stream_code){
			// Resolves group then stream, giving null if either level is missing.
			ACT_STREAM_GROUP_STRUCT ACT_STREAM_GROUP_p=GET_ACT_STREAM_GROUP_1(act_stream_group_code);
			if(ACT_STREAM_GROUP_p==null){return null;}
			return GET_ACT_STREAM(ref ACT_STREAM_GROUP_p,act_stream_code);
			
		}
		//取得該 OBJECT(某個動作流群 某個動作流)
		ACT_STREAM_STRUCT GET_ACT_STREAM(int act_num){
			// Finds the stream of a packed act number, ignoring its act field.
			int act_stream_group_code;
			int act_stream_code;
			int one_act_code;
			ACT_NUM_TO_INDEX(act_num,out act_stream_group_code,out act_stream_code,out one_act_code);
			return GET_ACT_STREAM(act_stream_group_code,act_stream_code);
		}

		//取得指定動作流群的指定動作流
		ACT_STRUCT GET_ACT_STRUCT(ref ACT_STREAM_STRUCT ACT_STREAM_p,int one_act_code){
			// Returns null for a null stream. The act code must be in 0..255.
			if(ACT_STREAM_p==null){return null;}
			return ACT_STREAM_p.ONE_ACT[one_act_code];
		}

		//取得該 OBJECT(某個動作流群 某個動作流 某個動作)
		ACT_STRUCT GET_ACT_STRUCT(int act_stream_group_code,int act_stream_code,int one_act_code){
			// Resolves all three levels and gives null if any is missing.
			ACT_STREAM_STRUCT ACT_STREAM_p=GET_ACT_STREAM(act_stream_group_code,act_stream_code);
			if(ACT_STREAM_p==null){return null;}
			return GET_ACT_STRUCT(ref ACT_STREAM_p,one_act_code);
		}
		//取得該 OBJECT(某個動作流群 某個動作流 某個動作)
		ACT_STRUCT GET_ACT_STRUCT(int act_num){
			// The packed-number form used by the public creation methods.
			int act_stream_group_code;
			int act_stream_code;
			int one_act_code;
			ACT_NUM_TO_INDEX(act_num,out act_stream_group_code,out act_stream_code,out one_act_code);
			return GET_ACT_STRUCT(act_stream_group_code,act_stream_code,one_act_code);
		}


		//取得指定動作的總時間
		double GET_ACT_TIMER(int act_num){
			// Returns the act's total duration in seconds, or 0 when the act does not exist.
			ACT_STRUCT act_p=GET_ACT_STRUCT(act_num);
			if(act_p==null){return 0;}
			return act_p.ALL_TIMER_d;
		}

		//取得指定動作中的某一個子圖 張數代號從零開始
		ACT_DRAW_STRUCT GET_ACT_DRAW(ref ACT_STRUCT act_p,int act_draw_code){
			// An index at or past the frame count returns null. -1 walks to the last frame, and a
			// non-empty list always passes the count check for -1.
			if(act_p==null){return null;}
			if(act_draw_code>=act_p.ALL_ACT_DRAW){return null;}
			ACT_DRAW_STRUCT act_draw_p;
			int draw_code=0;

			act_draw_p=act_p.NEXT_ACT_DRAW;
			while(true){
				if(act_draw_p==null){break;}
				if(draw_code==act_draw_code){break;}
				if(act_draw_code==-1){
					if(act_draw_p.NEXT_ACT_DRAW==null){break;}
				}
				act_draw_p=act_draw_p.NEXT_ACT_DRAW;
				draw_code++;
			}
			if(act_draw_p==null){return null;}
			return act_draw_p;
			
		}

		//取得指定動作中的某一個子圖 張數代號從零開始
		ACT_DRAW_STRUCT GET_ACT_DRAW(int act_num,int act_draw_code){//用於實作動作
			// Looks up the act from the packed number first and returns null if it is missing.
			ACT_STRUCT act_p=GET_ACT_STRUCT(act_num);
			if(act_p==null){return null;}

			ACT_DRAW_STRUCT act_draw_p=GET_ACT_DRAW(ref act_p,act_draw_code);
			return act_draw_p;
		}
/// <summary>
/// Resolves a packed sd to its act and the frame to show at now_timer. It returns 0 with both
/// outputs null when sd is 0, and -2 when a level is missing or the act has no frames. For a
/// looping act, time is wrapped by whole cycles. With a total of 0.5 s and a time of 1.3, 2 cycles
/// are removed, leaving 0.3. AUTO_TIMER uses PUBLIC_TIMER_d instead.
/// </summary>
int GET_ACT_DRAW(int sd,ref double now_timer,ref ACT_STRUCT act_p,ref ACT_DRAW_STRUCT draw_p){
			ACT_STREAM_GROUP_STRUCT ACT_STREAM_GROUP_p;
			ACT_STREAM_STRUCT ACT_STREAM_p;
			
			// The group is taken from bits 16-27 (the shift uses MAX_ZDRAW_ACT, 16), matching
			// ACT_NUM_TO_INDEX.
			int gi=(sd>>MAX_ZDRAW_ACT)&0xfff;
			int hi=(sd>>8)&0xff;
			int fi=sd&0xff;
			act_p=null;
			draw_p=null;

			if(sd==0){return 0;}
			if(gi>=4096){return -2;}
			if(ACT_STREAM_GROUP_HEAD.ACT_STREAM_GROUP[gi]==null){return -2;}
			ACT_STREAM_GROUP_p=ACT_STREAM_GROUP_HEAD.ACT_STREAM_GROUP[gi];
			if(ACT_STREAM_GROUP_p.ACT_STREAM[hi]==null){return -2;}
			ACT_STREAM_p=ACT_STREAM_GROUP_p.ACT_STREAM[hi];
			if(ACT_STREAM_p.ONE_ACT[fi]==null){return -2;}
			act_p=ACT_STREAM_p.ONE_ACT[fi];


			int ret;
			double stime;

			double backup_timer=now_timer;
			if((act_p.MODE & 1)!=0){
				if(now_timer==AUTO_TIMER){
					stime=PUBLIC_TIMER_d/act_p.ALL_TIMER_d;
					ret=(int)stime;
					stime=ret;
					now_timer=PUBLIC_TIMER_d-(stime*act_p.ALL_TIMER_d);
				}else if(now_timer>act_p.ALL_TIMER_d){
					stime=now_timer/act_p.ALL_TIMER_d;
					ret=(int)stime;
					stime=ret;
					now_timer=now_timer-(stime*act_p.ALL_TIMER_d);
				}
			}

			draw_p=act_p.NEXT_ACT_DRAW;
			if(draw_p==null){return -2;}
			double atimer=0;
			while(true){
				if(now_timer < atimer+draw_p.TIMER_d){
					// Puts AUTO_TIMER back into the caller's timer so the next frame still treats
					// it as automatic rather than a wrapped time.
					if(backup_timer==AUTO_TIMER){
						//防止 引用端 找不到 自動計算的時間時變成了 2147483648 一直溢位的問題
						now_timer=backup_timer;
					}
					return 0;
				}
				// A time past the last frame's end keeps the last frame.
				if(draw_p.NEXT_ACT_DRAW==null){ return 0; }
				atimer+=draw_p.TIMER_d;
				draw_p=draw_p.NEXT_ACT_DRAW;
			}
		}
		//動作代號內容的絕對動作總量
		int GET_ACT_ALL_DRAW(int act_num){
			// Returns the act's frame count, or 0 for a missing act.
			ACT_STRUCT act_p=GET_ACT_STRUCT(act_num);
			if(act_p==null){return 0;}
			return act_p.ALL_ACT_DRAW;
		}
		//搜尋ACT_KEY所對應的動畫活用碼
		int GET_ACT_DRAW_CODE(int act_num,double now_act_t){
			// Subtracts frame durations until the remainder goes negative. With frames of 0.1 and
			// 0.2 s and a time of 0.25, it returns 1, and times past the end give the last index.
			// Each step re-walks the list through GET_ACT_DRAW.
			ACT_STRUCT act_p=GET_ACT_STRUCT(act_num);
			if(act_p==null){return 0;}

			ACT_DRAW_STRUCT act_draw_p;
			int i;
			for(i=0;i<act_p.ALL_ACT_DRAW;i++){
				act_draw_p=GET_ACT_DRAW(act_num,i);
				if(act_draw_p!=null){
					now_act_t -= act_draw_p.TIMER_d;
					if(now_act_t < 0 ){
						return i;
					}
				}
			}
			if(act_p.ALL_ACT_DRAW>0){
				return act_p.ALL_ACT_DRAW-1;
			}
			return 0;
		}
#endregion		
	
#region 控制器

		/// <summary>
		/// Returns a slot to its empty state: CODE 0, ID and OPTIONS -1, unit scale and colour,
		/// tween timers at 0 against a 0.2 s default duration, no act, no options chain, and ANS
		/// -1.
		/// </summary>
		int INIT_OBJ1(OBJ_STRUCT obj_p){
			int i;
			obj_p.CODE=0;
			obj_p.ID=-1;
			obj_p.OPTIONS=-1;
			
			//位置的變換值(中心點)
			obj_p.SD=	0;//用來讀入 動態變化
			obj_p.X=0;
			obj_p.Y=0;
			obj_p.X1=0;
			obj_p.Y1=0;
			obj_p.X2=0;
			obj_p.Y2=0;

			//放大縮小的變換值
			obj_p.SC_X=1;
			obj_p.SC_Y=1;
			obj_p.SC_X1=1;
			obj_p.SC_Y1=1;
			obj_p.SC_X2=1;
			obj_p.SC_Y2=1;

			//中心點的位移量
			obj_p.CEN_X=0;
			obj_p.CEN_Y=0;

			//旋轉的變換值
			obj_p.RA=0;
			obj_p.RA1=0;
			obj_p.RA2=0;

			//旋轉的變換值
			obj_p.ADD_RA=0;

			//顏色的變換值
			obj_p.R=1;
			obj_p.G=1;
			obj_p.B=1;
			obj_p.A=1;



			//物件加量計時器
			obj_p.NOW_ACT_TIMER_d=0;//如為-1則是不需要計數,鎖定在當步驟未完成 //用來計算動畫切換的計時器
			obj_p.NOW_MOVE_TIMER_d=0;//被指定移動,放大縮小,旋轉 用的計數器
			obj_p.ALL_MOVE_TIMER_d=DEFAULT_OBJ_TIMER_d;//需求得移動時間,如為0則直接瞬移至指定位置
			obj_p.NOW_SC_TIMER_d=0;//被指定移動或放大縮小的計算器
			obj_p.ALL_SC_TIMER_d=DEFAULT_OBJ_TIMER_d;//需求得移動時間,如為0則直接瞬移至指定位置
			obj_p.NOW_RA_TIMER_d=0;//被指定移動或放大縮小的計算器
			obj_p.ALL_RA_TIMER_d=DEFAULT_OBJ_TIMER_d;//需求得移動時間,如為0則直接瞬移至指定位置


			obj_p.FL=0;
			obj_p.MENU_FL=0;
			obj_p.ATLAS_p=null;
			obj_p.SPRING_NAME=null;
			obj_p.ACT_p=null;
			obj_p.ACT_DRAW_p=null;
			obj_p.NEXT_OPTIONS_p=null;

			//4個狀態套用/換動作
			//用來顯示的狀態引擎
			obj_p.STATE=0;

			//每個選項的狀態存放處
			for(i=0;i<4;i++){
				obj_p.STATE_p[i].X=0;
				obj_p.STATE_p[i].Y=0;
				obj_p.STATE_p[i].SD=0;
			}


			//多重程式段的答案
			obj_p.ANS=-1;
			return 0;
		}

		//整理目前控製區 把空白的移除
		int REFRESH_OBJ(  ){

			// Moves slots with non-zero CODE to the front in their original order and resets each
			// empty slot that is swapped backwards. ALL_OBJ becomes the count of live slots. It
			// scans the whole array, so every entry must be allocated, which holds when CREATE_OBJ
			// calls it on a full array.
			OBJ_STRUCT obj_backup_p;
			int i=0;
			int j=0;

			for(i=0;i<OBJ.Length;i++){
				if(OBJ[i].CODE!=0){
					if(i!=j){
						obj_backup_p=OBJ[j];
						OBJ[j]=OBJ[i];
						OBJ[i]=obj_backup_p;
						INIT_OBJ1(OBJ[i]);
					}
					j++;
				}
			}
			ALL_OBJ=j;
			return 0;
		}

		/// <summary>
		/// Deletes any existing object with this id first. The new object goes at index ALL_OBJ,
		/// compacting the array only when it is full. Returns -2 when no slot is free even after
		/// compaction.
		/// </summary>
		public int CREATE_OBJ(int obj_id){
			DEL_OBJ(obj_id);

			if(ALL_OBJ>=OBJ.Length ){
				REFRESH_OBJ();
				if(ALL_OBJ>=OBJ.Length ){return -2;}
			}
			
			if(OBJ[ALL_OBJ]==null){
				OBJ[ALL_OBJ]=new OBJ_STRUCT();
			}
			INIT_OBJ1(OBJ[ALL_OBJ]);
			OBJ[ALL_OBJ].CODE=1;
			OBJ[ALL_OBJ].ID=obj_id;

			ALL_OBJ++;
			return 0;
		}

		/// <summary>
		/// Creates the object and marks it as a menu, which enables hit-testing of its options in
		/// SHOW_OBJ1.
		/// </summary>
		public int CREATE_MENU(int obj_id){
			CREATE_OBJ(obj_id);
			OBJ_STRUCT OBJ_p = GET_OBJ_STRUCT(obj_id);
			OBJ_p.MENU_FL |= 1;
			return 0;
		}

		/// <summary>
		/// Option -1 is reserved for the master object and is rejected. Any existing option with
		/// the same number is removed first, and the new one is appended to the end of the chain
		/// with the master's id.
		/// </summary>
		public int CREATE_OPTIONS(int obj_id,int options){
			//先確定本物件沒有
			if(options==-1){return -2;}
			DEL_OPTIONS(obj_id,options);

			OBJ_STRUCT OBJ_p=GET_OBJ_STRUCT(obj_id);
			if(OBJ_p==null){return -2;}//沒有母物件無法新建子物件

			OBJ_STRUCT OBJ_before_p=OBJ_p;
			OBJ_STRUCT OBJ_now_p=OBJ_before_p.NEXT_OPTIONS_p;//DEL後會清理Next

			while(OBJ_now_p!=null){
				OBJ_before_p=OBJ_now_p;
				OBJ_now_p=OBJ_before_p.NEXT_OPTIONS_p;
			}

			OBJ_before_p.NEXT_OPTIONS_p=new OBJ_STRUCT();
			OBJ_now_p=OBJ_before_p.NEXT_OPTIONS_p;

			INIT_OBJ1(OBJ_now_p);
			OBJ_now_p.CODE=1;
			OBJ_now_p.ID=obj_id;
			OBJ_now_p.OPTIONS=options;
			
			return 0;
		}

		/// <summary>
		/// Sets bit 2 of MENU_FL, then clears it again when fl is 0. With it on, the option whose
		/// number equals ANS keeps its state instead of dropping back to 0.
		/// </summary>
		public int SET_MENU_KEEP_SELECT_FL(int menu_id,int fl){
			OBJ_STRUCT OBJ_p=GET_OBJ_STRUCT(menu_id);
			if(OBJ_p==null){
				return 0;
			}
			OBJ_p.MENU_FL |= 2;
			if(fl==0){ OBJ_p.MENU_FL ^= 2; }

			return 0;
		}

		/// <summary>
		/// Moves instantly: the target becomes the current, start and target position, and the move
		/// timers are set equal so no tween runs.
		/// </summary>
		public int SET_OBJ_XY(int obj_id,int options,float x,float y){
			OBJ_STRUCT OBJ_p=GET_OBJ_STRUCT(obj_id,options);
			if(OBJ_p==null){return 0;}

			OBJ_p.X2=x;
			OBJ_p.Y2=y;
			TO_XY2(OBJ_p);
			return 0;
		}
		/// <summary>
		/// Tweens over the default 0.2 s from the previous target, not from the current position.
		/// An unfinished tween therefore jumps to its old target first.
		/// </summary>
		public int SET_OBJ_XY2(int obj_id,int options,float x,float y){
			OBJ_STRUCT OBJ_p=GET_OBJ_STRUCT(obj_id,options);
			if(OBJ_p==null){return 0;}

			OBJ_p.X1=OBJ_p.X2;
			OBJ_p.Y1=OBJ_p.Y2;
			OBJ_p.X2=x;
			OBJ_p.Y2=y;
			OBJ_p.NOW_MOVE_TIMER_d=0;
			OBJ_p.ALL_MOVE_TIMER_d=DEFAULT_OBJ_TIMER_d;
			return 0;
		}
		/// <summary>
		/// Snaps to the old target with TO_XY2, then starts a tween of need_sec seconds to the new
		/// point.
		/// </summary>
		public int SET_OBJ_XY2(int obj_id,int options,float x,float y,float need_sec){
			OBJ_STRUCT OBJ_p=GET_OBJ_STRUCT(obj_id,options);
			if(OBJ_p==null){return 0;}

			TO_XY2(OBJ_p);

			OBJ_p.X2=x;
			OBJ_p.Y2=y;
			OBJ_p.NOW_MOVE_TIMER_d=0;
			OBJ_p.ALL_MOVE_TIMER_d=need_sec;
			return 0;
		}


		/// <summary>
		/// The object's pivot, subtracted before its rotation and scale in SHOW_OBJ1.
		/// </summary>
		public int SET_OBJ_CEN_XY(int obj_id,int options,float cen_x,float cen_y){
			OBJ_STRUCT OBJ_p=GET_OBJ_STRUCT(obj_id,options);
			if(OBJ_p==null){return 0;}

			OBJ_p.CEN_X=cen_x;
			OBJ_p.CEN_Y=cen_y;
			return 0;
		}


		/// <summary>
		/// Sets the scale instantly, in the same way SET_OBJ_XY sets position.
		/// </summary>
		public int SET_OBJ_SC(int obj_id,int options,float sc_x,float sc_y){
			OBJ_STRUCT OBJ_p=GET_OBJ_STRUCT(obj_id,options);
			if(OBJ_p==null){return 0;}

			OBJ_p.SC_X2=sc_x;
			OBJ_p.SC_Y2=sc_y;
			TO_SC2(OBJ_p);
			return 0;
		}
		/// <summary>
		/// Tweens scale over 0.2 s starting from the previous target scale.
		/// </summary>
		public int SET_OBJ_SC2(int obj_id,int options,float sc_x,float sc_y){
			OBJ_STRUCT OBJ_p=GET_OBJ_STRUCT(obj_id,options);
			if(OBJ_p==null){return 0;}

			OBJ_p.SC_X1=OBJ_p.SC_X2;
			OBJ_p.SC_Y1=OBJ_p.SC_Y2;
			OBJ_p.SC_X2=sc_x;
			OBJ_p.SC_Y2=sc_y;
			OBJ_p.NOW_SC_TIMER_d=0;
			OBJ_p.ALL_SC_TIMER_d=DEFAULT_OBJ_TIMER_d;
			return 0;
		}
		/// <summary>
		/// Same as the two-value version but over need_sec seconds.
		/// </summary>
		public int SET_OBJ_SC2(int obj_id,int options,float sc_x,float sc_y,float need_sec){
			OBJ_STRUCT OBJ_p=GET_OBJ_STRUCT(obj_id,options);
			if(OBJ_p==null){return 0;}

			OBJ_p.SC_X1=OBJ_p.SC_X2;
			OBJ_p.SC_Y1=OBJ_p.SC_Y2;
			OBJ_p.SC_X2=sc_x;
			OBJ_p.SC_Y2=sc_y;
			OBJ_p.NOW_SC_TIMER_d=0;
			OBJ_p.ALL_SC_TIMER_d=need_sec;
			return 0;
		}


		/// <summary>
		/// Sets the rotation instantly and also stops any continuous spin, because TO_RA2 clears
		/// ADD_RA.
		/// </summary>
		public int SET_OBJ_RA(int obj_id,int options,float ra){
			OBJ_STRUCT OBJ_p=GET_OBJ_STRUCT(obj_id,options);
			if(OBJ_p==null){return 0;}

			OBJ_p.RA2=ra;
			TO_RA2(OBJ_p);
			return 0;
		}
		/// <summary>
		/// Snaps to the old target angle, then tweens to ra over the default duration.
		/// </summary>
		public int SET_OBJ_RA2(int obj_id,int options,float ra){
			OBJ_STRUCT OBJ_p=GET_OBJ_STRUCT(obj_id,options);
			if(OBJ_p==null){return 0;}

			TO_RA2(OBJ_p);
			OBJ_p.RA2=ra;
			OBJ_p.NOW_RA_TIMER_d=0;
			OBJ_p.ALL_RA_TIMER_d=DEFAULT_OBJ_TIMER_d;
			return 0;
		}
		/// <summary>
		/// Starts a continuous spin of add_ra per frame. Both rotation timers are made equal so the
		/// timed tween stays idle while the spin runs.
		/// </summary>
		public int SET_OBJ_ADD_RA(int obj_id,int options,float add_ra){
			OBJ_STRUCT OBJ_p=GET_OBJ_STRUCT(obj_id,options);
			if(OBJ_p==null){return 0;}

			TO_RA2(OBJ_p);
			OBJ_p.ADD_RA=add_ra;
			OBJ_p.NOW_RA_TIMER_d=DEFAULT_OBJ_TIMER_d;
			OBJ_p.ALL_RA_TIMER_d=DEFAULT_OBJ_TIMER_d;
			return 0;
		}

		/// <summary>
		/// Clears states 1-3, so the state fallback in COUNT_ALL_OBJ shows sd in states 0, 1 and 2.
		/// The animation restarts from time 0.
		/// </summary>
		public int SET_OBJ_SD(int obj_id,int options,int sd){
			OBJ_STRUCT OBJ_p=GET_OBJ_STRUCT(obj_id,options);
			if(OBJ_p==null){return 0;}

			OBJ_p.STATE_p[0].SD=sd;
			OBJ_p.STATE_p[1].SD=0;
			OBJ_p.STATE_p[2].SD=0;
			OBJ_p.STATE_p[3].SD=0;
			OBJ_p.NOW_ACT_TIMER_d=0;
			return 0;
		}
		/// <summary>
		/// state_code must be 0..3. The offset is added to an option's position before its
		/// rotation, and it is applied to option objects only.
		/// </summary>
		public int SET_OBJ_STATE_XY(int obj_id,int options,int state_code,float x,float y){
			OBJ_STRUCT OBJ_p=GET_OBJ_STRUCT(obj_id,options);
			if(OBJ_p==null){return 0;}

			OBJ_p.STATE_p[state_code].X=x;
			OBJ_p.STATE_p[state_code].Y=y;
			return 0;
		}
		/// <summary>
		/// A state with sd 0 falls back: state 2 to 1 and state 1 to 0. state_code must be 0..3.
		/// </summary>
		public int SET_OBJ_STATE_SD(int obj_id,int options,int state_code,int sd){
			OBJ_STRUCT OBJ_p=GET_OBJ_STRUCT(obj_id,options);
			if(OBJ_p==null){return 0;}

			OBJ_p.STATE_p[state_code].SD=sd;
			return 0;
		}

		/// <summary>
		/// Sets bit 1 of FL, then clears it again when fl is 0. COUNT_ALL_OBJ removes a flagged
		/// object after its act has played to the end and its move tween has finished.
		/// </summary>
		public int SET_OBJ_AUTO_DEL_FL(int obj_id,int options,int fl){
			OBJ_STRUCT OBJ_p=GET_OBJ_STRUCT(obj_id,options);
			if(OBJ_p==null){return 0;}

			//確認是否播放完畢1次
			//否則下一個動作開始重新計時
			OBJ_p.FL|=1;
			if(fl==0){OBJ_p.FL^=1;}
			return 0;
		}
		
		//將現在的XY直接設定為目標值
			int TO_XY2(OBJ_STRUCT obj_p){
				obj_p.X=obj_p.X2;
				obj_p.Y=obj_p.Y2;
				obj_p.X1=obj_p.X2;
				obj_p.Y1=obj_p.Y2;
				obj_p.NOW_MOVE_TIMER_d=DEFAULT_OBJ_TIMER_d;
				obj_p.ALL_MOVE_TIMER_d=DEFAULT_OBJ_TIMER_d;
				return 0;
			}
			int TO_SC2(OBJ_STRUCT obj_p){
				obj_p.SC_X=obj_p.SC_X2;
				obj_p.SC_Y=obj_p.SC_Y2;
				obj_p.SC_X1=obj_p.SC_X2;
				obj_p.SC_Y1=obj_p.SC_Y2;
				obj_p.NOW_SC_TIMER_d=DEFAULT_OBJ_TIMER_d;
				obj_p.ALL_SC_TIMER_d=DEFAULT_OBJ_TIMER_d;
				return 0;
			}
			int TO_RA2(OBJ_STRUCT obj_p){
				obj_p.RA=obj_p.RA2;
				obj_p.RA1=obj_p.RA2;
				obj_p.ADD_RA=0;
				obj_p.NOW_RA_TIMER_d=DEFAULT_OBJ_TIMER_d;
				obj_p.ALL_RA_TIMER_d=DEFAULT_OBJ_TIMER_d;
				return 0;
			}



		/// <summary>
		/// Linear search over the used slots that returns the first id match, or null. Only the
		/// master objects in OBJ are searched.
		/// </summary>
		public OBJ_STRUCT GET_OBJ_STRUCT(int obj_id){
			int i=0;
			for(i=0;i<ALL_OBJ;i++){
				if(OBJ[i].ID==obj_id){break;}
			}

			if(i>=ALL_OBJ){return null;}
			return OBJ[i];
		}
		/// <summary>
		/// options -1 returns the master. Otherwise it returns the first option in the chain with
		/// that number, or null.
		/// </summary>
		public OBJ_STRUCT GET_OBJ_STRUCT(int obj_id,int options){
			OBJ_STRUCT OBJ_p=GET_OBJ_STRUCT(obj_id);
			if(OBJ_p==null){
				return null;
			}
		
			if(options==-1){
				return OBJ_p;
			}
			OBJ_STRUCT OBJ_before_p=OBJ_p;
			OBJ_STRUCT OBJ_now_p=OBJ_before_p.NEXT_OPTIONS_p;

			while(OBJ_now_p!=null){
				if(OBJ_now_p.OPTIONS==options){
					return OBJ_now_p;
				}
				
				OBJ_before_p=OBJ_now_p;
				OBJ_now_p=OBJ_before_p.NEXT_OPTIONS_p;
			}
			return null;
		}

		/// <summary>
		/// Advances the shared clock that acts with AUTO_TIMER use to choose their frame.
		/// </summary>
		int ADD_TIMER(double add_timer){
			PUBLIC_TIMER_d+=add_timer;
			return 0;
		}
#endregion		
		
		
		//搜尋動作的記錄序號
		int SCAN_ACT_NUM(ACT_STRUCT act_p){
	
			// Searches every flagged group, stream and act for this act object and packs the
			// indices found, or returns -2. The cost grows with the number of flagged levels.
			int gi,hi,fi;
			ACT_STREAM_GROUP_STRUCT ACT_STREAM_GROUP_p;
			ACT_STREAM_STRUCT ACT_STREAM_p;
			
				for(gi=0;gi<4096;gi++){
					if(ACT_STREAM_GROUP_HEAD.ACT_STREAM_GROUP_FL[gi]!=0){
						ACT_STREAM_GROUP_p=ACT_STREAM_GROUP_HEAD.ACT_STREAM_GROUP[gi];
						for(hi=0;hi<MAX_ACT_STREAM_GROUP;hi++){
							if(ACT_STREAM_GROUP_p.ACT_STREAM_FL[hi]!=0){
								ACT_STREAM_p=ACT_STREAM_GROUP_p.ACT_STREAM[hi];
								for(fi=0;fi<MAX_ONE_ACT;fi++){
									if(ACT_STREAM_p.ONE_ACT_FL[fi]!=0){
										if(ACT_STREAM_p.ONE_ACT[fi]==act_p){
											int sd=(gi<<MAX_ZDRAW_ACT)|
													(hi<<8)|
													 (fi);
											return sd;
										}
									}
								}
							}
						}
					}
				}
			
			return -2;
		}

		//搜尋子圖所屬動作的記錄序號
		int SCAN_ACT_NUM(ACT_DRAW_STRUCT draw_p){
	
			// Same search as the act version, but it also walks each act's frame list to find
			// which act owns this frame.
			int gi,hi,fi;
			ACT_STREAM_GROUP_STRUCT ACT_STREAM_GROUP_p;
			ACT_STREAM_STRUCT ACT_STREAM_p;
			ACT_STRUCT act_p;
			ACT_DRAW_STRUCT act_draw_p;
			
				for(gi=0;gi<4096;gi++){
					if(ACT_STREAM_GROUP_HEAD.ACT_STREAM_GROUP_FL[gi]!=0){
						ACT_STREAM_GROUP_p=ACT_STREAM_GROUP_HEAD.ACT_STREAM_GROUP[gi];
						for(hi=0;hi<MAX_ACT_STREAM_GROUP;hi++){
							if(ACT_STREAM_GROUP_p.ACT_STREAM_FL[hi]!=0){
								ACT_STREAM_p=ACT_STREAM_GROUP_p.ACT_STREAM[hi];
								for(fi=0;fi<MAX_ONE_ACT;fi++){
									if(ACT_STREAM_p.ONE_ACT_FL[fi]!=0){
										act_p=ACT_STREAM_p.ONE_ACT[fi];
										for(act_draw_p=act_p.NEXT_ACT_DRAW;act_draw_p!=null;act_draw_p=act_draw_p.NEXT_ACT_DRAW){
											if(act_draw_p==draw_p){
												int sd=(gi<<MAX_ZDRAW_ACT)|
														(hi<<8)|
														 (fi);
												return sd;
											}
										}

									}
								}
							}
						}
					}
				}
			
			return -2;
		}




#region 渲染區域
		//建立動作
		ACT_STRUCT CREATE_ACT(int act_code){
			// Builds any missing group, stream and act for the packed number. A new act starts
			// with unit scale and the AUTO_TIMER marker, and the flags SCAN_ACT_NUM reads are set
			// as each level is created.
			int gi;
			int hi;
			int fi;
			ACT_NUM_TO_INDEX(act_code,out gi,out hi,out fi);

			int i;

			ACT_STREAM_GROUP_STRUCT ACT_STREAM_GROUP_p;
			ACT_STREAM_STRUCT ACT_STREAM_p;
			ACT_STRUCT act_p;
			
			//該動作群是否有被初始化
			if(ACT_STREAM_GROUP_HEAD.ACT_STREAM_GROUP[gi]==null){
				ACT_STREAM_GROUP_HEAD.ACT_STREAM_GROUP[gi]=new ACT_STREAM_GROUP_STRUCT();
				ACT_STREAM_GROUP_p=ACT_STREAM_GROUP_HEAD.ACT_STREAM_GROUP[gi];
				if(ACT_STREAM_GROUP_p==null){return null;}
				ACT_STREAM_GROUP_HEAD.ACT_STREAM_GROUP_FL[gi]=1;
				for(i=0;i<MAX_ACT_STREAM_GROUP;i++){
					ACT_STREAM_GROUP_p.ACT_STREAM[i]=null;
					ACT_STREAM_GROUP_p.ACT_STREAM_FL[i]=0;
				}
			}

			//該動作是否有被初始化
			ACT_STREAM_GROUP_p=ACT_STREAM_GROUP_HEAD.ACT_STREAM_GROUP[gi];

			if(ACT_STREAM_GROUP_p.ACT_STREAM[hi]==null){
				ACT_STREAM_GROUP_p.ACT_STREAM[hi]=new ACT_STREAM_STRUCT();
				ACT_STREAM_p=ACT_STREAM_GROUP_p.ACT_STREAM[hi];
				if(ACT_STREAM_p==null){return null;}
				ACT_STREAM_GROUP_p.ACT_STREAM_FL[hi]=1;
				for(i=0;i<MAX_ONE_ACT;i++){
					ACT_STREAM_p.ONE_ACT[i]=null;
					ACT_STREAM_p.ONE_ACT_FL[i]=0;
				}
			}

			//該動作是否有被初始化
			ACT_STREAM_p=ACT_STREAM_GROUP_p.ACT_STREAM[hi];

			if(ACT_STREAM_p.ONE_ACT[fi]==null){
				ACT_STREAM_p.ONE_ACT[fi]=new ACT_STRUCT();
				act_p=ACT_STREAM_p.ONE_ACT[fi];
				if(act_p==null){return null;}
				ACT_STREAM_p.ONE_ACT_FL[fi]=1;

				//預設值
				act_p.SC_X=1;
				act_p.SC_Y=1;

				act_p.NOW_TIMER_d=AUTO_TIMER;

			}

			return ACT_STREAM_p.ONE_ACT[fi];
		}
#endregion		
		
		//刪除控制器(操作團 操作組)
		int DEL_OPTIONS(int obj_id,int options){
			// options -1 deletes the whole object. Otherwise the option is removed from that
			// object's chain, and a missing object is ignored.
			if(options==-1){
				DEL_OBJ(obj_id);
				return 0;
			}
			OBJ_STRUCT OBJ_p=GET_OBJ_STRUCT(obj_id);
			if(OBJ_p==null){
				return 0;
			}

			return DEL_OPTIONS(OBJ_p, options);
		}
		//刪除選項
		int DEL_OPTIONS(OBJ_STRUCT master_obj_p,int options){
			// Unlinks the first option with this number and resets it, which also clears its own
			// link. A missing option is ignored.
			if(options==-1){return 0;}
			
			OBJ_STRUCT OBJ_p;
			OBJ_STRUCT OBJ_before_p=master_obj_p;
			OBJ_STRUCT OBJ_now_p=OBJ_before_p.NEXT_OPTIONS_p;

			while(OBJ_now_p!=null){
				if(OBJ_now_p.OPTIONS==options){
					break;
				}
				OBJ_before_p=OBJ_now_p;
				OBJ_now_p=OBJ_before_p.NEXT_OPTIONS_p;
			}

			if(OBJ_now_p==null){
				return 0;
			}
			OBJ_p=OBJ_now_p;
			OBJ_before_p.NEXT_OPTIONS_p=OBJ_p.NEXT_OPTIONS_p;

			INIT_OBJ1(OBJ_p);
			return 0;
		}

		//刪除物件
		int DEL_OBJ(int obj_id){
			// Empties the options chain one head at a time, then resets the master. The slot stays
			// within ALL_OBJ with CODE 0 until REFRESH_OBJ runs.
			int i=0;
			
			for(i=0;i<ALL_OBJ;i++){
				if(OBJ[i].ID==obj_id){break;}
			}
			if(i>=ALL_OBJ){return 0;}
			while(true){
				if(OBJ[i].NEXT_OPTIONS_p==null){break;}
				DEL_OPTIONS(OBJ[i],OBJ[i].NEXT_OPTIONS_p.OPTIONS);
			}
			INIT_OBJ1(OBJ[i]);
			return 0;
		}
		//刪除物件
		int DEL_OBJ(OBJ_STRUCT master_obj_p){
			
			// Same as the id version, for an object that is already resolved.
			while(true){
				if(master_obj_p.NEXT_OPTIONS_p==null){break;}
				DEL_OPTIONS(master_obj_p,master_obj_p.NEXT_OPTIONS_p.OPTIONS);
			}
			INIT_OBJ1(master_obj_p);
			return 0;
		}
		#region DEBUG
		/// <summary>
		/// Finds a child of the root transform by name and returns its Z_ACT, binding that
		/// component to the child's widget.
		/// </summary>
		public static Z_ACT GET_ME(GameObject go,string obj_name){
			UIWidget litWidget=go.transform.root.FindChild(obj_name).gameObject.GetComponent<UIWidget>();
			Z_ACT zact=litWidget.GetComponent<Z_ACT>();
			zact.WIDGET_p=litWidget;
			return zact;
		}
		
		//開啟前準備
		public int SHOW_OBJ1(OBJ_STRUCT master_obj_p,OBJ_STRUCT obj_p){
			// Call with obj_p null to draw the master and then its chain, or with an option to
			// draw from that option on. Each drawable object takes the next pool slot, reusing an
			// existing UISprite or creating one. Positions are built inside out: frame pivot and
			// offset, act pivot, rotation and scale, then the object's, then the master's for
			// options. The last sprite in the pass that contains the mouse becomes the selection.
			float rl;
			if(obj_p==null){
				if(master_obj_p.ATLAS_p!=null && master_obj_p.SPRING_NAME!=null){
					
					if(UISPRITE[NEW_ALL_UISPRITE] == null){
						UISPRITE[NEW_ALL_UISPRITE] = NGUITools.AddSprite(WIDGET_p.gameObject,master_obj_p.ATLAS_p,master_obj_p.SPRING_NAME,(int)int.MaxValue);
						UISPRITE[NEW_ALL_UISPRITE].depth=WIDGET_p.depth;
					}else{
						UISPRITE[NEW_ALL_UISPRITE].atlas=master_obj_p.ATLAS_p;
						UISPRITE[NEW_ALL_UISPRITE].spriteName=master_obj_p.SPRING_NAME;
					}
					
					
					//五、 算本次物件的旋轉角度
					rl=master_obj_p.RA;
					SPECIAL_DRAW.FIX_RA(ref rl);
					
					
					float x=0;
					float y=0;

					if(master_obj_p.ACT_DRAW_p!=null){
						//-- 圖片的中心點
						x=-master_obj_p.ACT_DRAW_p.CEN_X;
						y=-master_obj_p.ACT_DRAW_p.CEN_Y;
						//-- 算出子圖的實際位置
						x+=master_obj_p.ACT_DRAW_p.X;
						y+=master_obj_p.ACT_DRAW_p.Y;
						//-- 算出ACT運算中間點
						x-=master_obj_p.ACT_p.CEN_X;
						y-=master_obj_p.ACT_p.CEN_Y;
						//-- 算出ACT運算中間點旋轉下的位置
						SPECIAL_DRAW.ROT_2D(ref x,ref y,master_obj_p.ACT_p.RA);
						//-- 算出ACT運算中間點旋轉位置下與縮放下的位置
						x*=master_obj_p.ACT_p.SC_X;
						y*=master_obj_p.ACT_p.SC_Y;

					}
					//2 算本次圖片的縮放量
					//-- 算出物件中間點位置
					x-=master_obj_p.CEN_X;
					y-=master_obj_p.CEN_Y;
					//-- 算出物件中間點旋轉下的位置
					SPECIAL_DRAW.ROT_2D(ref x,ref y,master_obj_p.RA);
					//-- 算出ACT運算中間點旋轉位置下與縮放下的位置
					x*=master_obj_p.SC_X;
					y*=master_obj_p.SC_Y;
					//-- 算出物件位置
					x+=master_obj_p.X;
					y+=master_obj_p.Y;
					
					
					SPECIAL_DRAW.SET_XY(UISPRITE[NEW_ALL_UISPRITE],x,y);
					SPECIAL_DRAW.SNAP(UISPRITE[NEW_ALL_UISPRITE],master_obj_p.SC_X,master_obj_p.SC_Y);
					SPECIAL_DRAW.SET_RA(UISPRITE[NEW_ALL_UISPRITE],rl);
					
					// -10000 marks that no camera was found this frame. The mouse is turned by -rl
					// about the sprite centre so the box test can compare against the unrotated
					// half width and half height.
					if(MOUSE_X!=-10000){
						float mx,my;

						mx=MOUSE_X-x;
						my=MOUSE_Y-y;
						if(rl!=0){
							SPECIAL_DRAW.ROT_2D(ref mx,ref my,-rl);
						}
						mx+=x;
						my+=y;
						if(mx >= x-UISPRITE[NEW_ALL_UISPRITE].width/2 && mx <= x+UISPRITE[NEW_ALL_UISPRITE].width/2 &&
							my >= y-UISPRITE[NEW_ALL_UISPRITE].height/2 && my <= y+UISPRITE[NEW_ALL_UISPRITE].height/2){
							S_SELECT_OBJ_ID=master_obj_p.ID;
							S_SELECT_OPTIONS=-1;
						}
					}
					NEW_ALL_UISPRITE++;
				}
				obj_p=master_obj_p.NEXT_OPTIONS_p;
			}


			while(obj_p!=null){
				if(obj_p.ATLAS_p!=null && obj_p.SPRING_NAME!=null){
					
					if(UISPRITE[NEW_ALL_UISPRITE] == null){
						UISPRITE[NEW_ALL_UISPRITE] = NGUITools.AddSprite(WIDGET_p.gameObject,obj_p.ATLAS_p,obj_p.SPRING_NAME, (int)int.MaxValue);
						UISPRITE[NEW_ALL_UISPRITE].depth=WIDGET_p.depth;
					}else{
						UISPRITE[NEW_ALL_UISPRITE].atlas=obj_p.ATLAS_p;
						UISPRITE[NEW_ALL_UISPRITE].spriteName=obj_p.SPRING_NAME;
					}
					//五、 算本次物件的旋轉角度
					rl=(master_obj_p.RA+obj_p.RA);
					SPECIAL_DRAW.FIX_RA(ref rl);
					//1 算本次物件的縮放量
					float s2,t2;
					s2=master_obj_p.SC_X*obj_p.SC_X;
					t2=master_obj_p.SC_Y*obj_p.SC_Y;
					float x=0;
					float y=0;
					
					if(obj_p.ACT_DRAW_p!=null){
						//-- 圖片的中心點
						x=-obj_p.ACT_DRAW_p.CEN_X;
						y=-obj_p.ACT_DRAW_p.CEN_Y;
						//-- 算出子圖的實際位置
						x+=obj_p.ACT_DRAW_p.X;
						y+=obj_p.ACT_DRAW_p.Y;
						//-- 算出ACT運算中間點
						x-=obj_p.ACT_p.CEN_X;
						y-=obj_p.ACT_p.CEN_Y;
						//-- 算出ACT運算中間點旋轉下的位置
						SPECIAL_DRAW.ROT_2D(ref x,ref y,obj_p.ACT_p.RA);
						//-- 算出ACT運算中間點旋轉位置下與縮放下的位置
						x*=obj_p.ACT_p.SC_X;
						y*=obj_p.ACT_p.SC_Y;

					}
					
					//2 算本次圖片的縮放量
					//-- 算出物件中間點位置
					x-=obj_p.CEN_X;
					y-=obj_p.CEN_Y;
					//更新狀態位置
					x+=obj_p.STATE_p[obj_p.STATE].X;
					y+=obj_p.STATE_p[obj_p.STATE].Y;
					//-- 算出物件中間點旋轉下的位置
					SPECIAL_DRAW.ROT_2D(ref x,ref y,obj_p.RA);
					//-- 算出ACT運算中間點旋轉位置下與縮放下的位置
					x*=obj_p.SC_X;
					y*=obj_p.SC_Y;
					//-- 算出物件位置
					x+=obj_p.X;
					y+=obj_p.Y;

					//3 算出本次圖片的中心點
					x+=master_obj_p.CEN_X;
					y+=master_obj_p.CEN_Y;
					//4 算出物件旋轉位置
					SPECIAL_DRAW.ROT_2D(ref x,ref y,master_obj_p.RA);
					//-- 算出母物件位置
					x*=master_obj_p.SC_X;
					y*=master_obj_p.SC_Y;
					x+=master_obj_p.X;
					y+=master_obj_p.Y;
					
					//六、 計算本次實際位置
					SPECIAL_DRAW.SET_XY(UISPRITE[NEW_ALL_UISPRITE],x,y);
					//7 顯示本次圖片的縮放量
					SPECIAL_DRAW.SNAP(UISPRITE[NEW_ALL_UISPRITE],s2,t2);
					//8 顯示本次圖片的旋轉角度
					SPECIAL_DRAW.SET_RA(UISPRITE[NEW_ALL_UISPRITE],rl);

					// Options are hit-tested only when the master is a menu (MENU_FL bit 1). A hit
					// records the option number so COUNT_ALL_OBJ can tell options apart.
					if((master_obj_p.MENU_FL & 1)!=0 && MOUSE_X!=-10000){
							float mx,my;
							mx=MOUSE_X-x;
							my=MOUSE_Y-y;
							if(rl!=0){
								SPECIAL_DRAW.ROT_2D(ref mx,ref my,-rl);
							}
							mx+=x;
							my+=y;
							if(mx >= x-UISPRITE[NEW_ALL_UISPRITE].width/2 && mx <= x+UISPRITE[NEW_ALL_UISPRITE].width/2 &&
								my >= y-UISPRITE[NEW_ALL_UISPRITE].height/2 && my <= y+UISPRITE[NEW_ALL_UISPRITE].height/2){
								S_SELECT_OBJ_ID=obj_p.ID;
								S_SELECT_OPTIONS=obj_p.OPTIONS;
							}
					}
					
				
					NEW_ALL_UISPRITE++;
				}
				obj_p=obj_p.NEXT_OPTIONS_p;
			}
			return 0;
		}

		
		//算出所有物件所得到的時間來
		int COUNT_ALL_OBJ(double pass_sec){
			// Advances every live object and its options by pass_sec: the tweens, the hover/press
			// state, the chosen act frame and the auto-removal flags. A master flagged with bit 4
			// is deleted with its chain at the start of the next pass over it.
			int progress;
			
			OBJ_STRUCT OBJ_p;
			
			for(progress=0;progress<ALL_OBJ;progress++){

				if(OBJ[progress].CODE==0){continue;}
				OBJ_p=OBJ[progress];
				if((OBJ_p.FL & 4)!=0){
					DEL_OBJ(OBJ_p);
					continue;
				}
				
				for(;OBJ_p!=null;OBJ_p=OBJ_p.NEXT_OPTIONS_p){
					
#region 移動單位					
					if(OBJ_p.NOW_MOVE_TIMER_d < OBJ_p.ALL_MOVE_TIMER_d ){
						OBJ_p.NOW_MOVE_TIMER_d+=pass_sec;
						if(OBJ_p.NOW_MOVE_TIMER_d>=OBJ_p.ALL_MOVE_TIMER_d){
							OBJ_p.X=OBJ_p.X2;
							OBJ_p.Y=OBJ_p.Y2;
							OBJ_p.X1=OBJ_p.X2;
							OBJ_p.Y1=OBJ_p.Y2;
							OBJ_p.NOW_MOVE_TIMER_d=OBJ_p.ALL_MOVE_TIMER_d;
						}else{
							// Linear interpolation. For example, 0.1 s into a 0.2 s move from 0 to
							// 100 gives X = 50.
							float delay=(float)(OBJ_p.NOW_MOVE_TIMER_d/OBJ_p.ALL_MOVE_TIMER_d);
							OBJ_p.X=OBJ_p.X1+((OBJ_p.X2-OBJ_p.X1)*delay);
							OBJ_p.Y=OBJ_p.Y1+((OBJ_p.Y2-OBJ_p.Y1)*delay);
						}
					}
#endregion

#region 放大縮小單位				
					if(OBJ_p.NOW_SC_TIMER_d < OBJ_p.ALL_SC_TIMER_d ){
						OBJ_p.NOW_SC_TIMER_d+=pass_sec;
						if(OBJ_p.NOW_SC_TIMER_d>=OBJ_p.ALL_SC_TIMER_d){
							OBJ_p.SC_X=OBJ_p.SC_X2;
							OBJ_p.SC_Y=OBJ_p.SC_Y2;
							OBJ_p.SC_X1=OBJ_p.SC_X2;
							OBJ_p.SC_Y1=OBJ_p.SC_Y2;
							OBJ_p.NOW_SC_TIMER_d=OBJ_p.ALL_SC_TIMER_d;
						}else{
							float delay=(float)(OBJ_p.NOW_SC_TIMER_d/OBJ_p.ALL_SC_TIMER_d);
							OBJ_p.SC_X=OBJ_p.SC_X1+((OBJ_p.SC_X2-OBJ_p.SC_X1)*delay);
							OBJ_p.SC_Y=OBJ_p.SC_Y1+((OBJ_p.SC_Y2-OBJ_p.SC_Y1)*delay);
						}
					}
#endregion

#region 單位旋轉與幅度				
					if(OBJ_p.ADD_RA!=0){
						OBJ_p.RA+=OBJ_p.ADD_RA;
						SPECIAL_DRAW.FIX_RA(ref OBJ_p.RA);
						OBJ_p.RA1=OBJ_p.RA;
						OBJ_p.RA2=OBJ_p.RA;
						OBJ_p.NOW_RA_TIMER_d=OBJ_p.ALL_RA_TIMER_d;
					}else if(OBJ_p.NOW_RA_TIMER_d < OBJ_p.ALL_RA_TIMER_d ){
						OBJ_p.NOW_RA_TIMER_d+=pass_sec;
						if(OBJ_p.NOW_RA_TIMER_d>=OBJ_p.ALL_RA_TIMER_d){
							OBJ_p.RA=OBJ_p.RA2;
							OBJ_p.RA1=OBJ_p.RA2;
							OBJ_p.NOW_RA_TIMER_d=OBJ_p.ALL_RA_TIMER_d;
						}else{
							float delay=(float)(OBJ_p.NOW_RA_TIMER_d/OBJ_p.ALL_RA_TIMER_d);
							OBJ_p.RA=OBJ_p.RA1+((OBJ_p.RA2-OBJ_p.RA1)*delay);
							SPECIAL_DRAW.FIX_RA(ref OBJ_p.RA);
						}
					}
					
#endregion

#region 自我狀態喲
					//更新狀態
					int new_state;

					//判斷歸為為是否於最後一次的編輯地點
					//如前次編輯停留在按下則在此傳送出答案,跳回待機
					
					//是否為本次選項進入
					//選項沒選到 則鎖定在目前的狀態
					int LAST_SELECT=0;
					
						// Hover comes from the previous frame's draw pass. State 0 moves to 1 on
						// hover. State 1 moves to 2 on a fresh left press, and an option then
						// stores its number as the master's ANS. State 2 holds while the button
						// stays down.
						if(OBJ_p.ID==LAST_SELECT_OBJ_ID && OBJ_p.OPTIONS==LAST_SELECT_OPTIONS){
							LAST_SELECT=1;
							switch(OBJ_p.STATE){
								case 0:
									OBJ_p.STATE=1;
								break;
								case 1:
									if(MOUSE_KEY[0]==1){
										OBJ_p.STATE=2;
										if(OBJ_p.OPTIONS!=-1){
											OBJ[progress].ANS=OBJ_p.OPTIONS;
											// Marks the press as used so no other option reacts to
											// the same click, and Update keeps it at 2 until
											// release.
											MOUSE_KEY[0]=2;
										}
										
									}
								break;
								case 2:
									if(MOUSE_KEY[0]==0){
										LAST_SELECT=0;
									}
								break;
							}
						}
					

					//選項發生撤退的原因
					if(LAST_SELECT==0 && OBJ_p.STATE != 3){
						// Without the keep-select bit, an object not hovered drops to state 0.
						// With it, the option equal to ANS keeps its state. State 3 is never reset
						// here.
						if((OBJ[progress].MENU_FL & 2)==0){
							OBJ_p.STATE=0;
						}else if(OBJ_p.OPTIONS != OBJ[progress].ANS){
							OBJ_p.STATE=0;
						}
					}
					
					new_state=OBJ_p.STATE;
					int	new_sd=OBJ_p.STATE_p[new_state].SD;
					// Empty states fall back to lower ones. A pressed option with no state-2 act
					// shows state 1, and if that is also empty, state 0.
					if(new_sd==0){
						if(new_state==2){
							new_state=1;
							new_sd=OBJ_p.STATE_p[new_state].SD;
						}
						if(new_sd==0 && new_state==1){
							new_state=0;
							new_sd=OBJ_p.STATE_p[new_state].SD;
						}
					}
					OBJ_p.SD=new_sd;
#endregion
					
#region 渲染單位					
					int t,u;
					// Picks the frame for the current timer before advancing the timer. t becomes
					// 1 when there is no frame or the act has reached its end, and a looping act
					// then wraps its timer while a one-shot act holds at the end.
					u=(int)GET_ACT_DRAW(OBJ_p.SD, ref OBJ_p.NOW_ACT_TIMER_d,ref OBJ_p.ACT_p,ref OBJ_p.ACT_DRAW_p);
					if(OBJ_p.ACT_DRAW_p==null){
						t=1;
					}else{
						if(OBJ_p.NOW_ACT_TIMER_d!=AUTO_TIMER ){
								OBJ_p.NOW_ACT_TIMER_d+=pass_sec;
							
							if(OBJ_p.NOW_ACT_TIMER_d>=OBJ_p.ACT_p.ALL_TIMER_d){
								t=1;
								if((OBJ_p.ACT_p.MODE & 1)!=0){
									OBJ_p.NOW_ACT_TIMER_d-=OBJ_p.ACT_p.ALL_TIMER_d;
									
								}else{OBJ_p.NOW_ACT_TIMER_d=OBJ_p.ACT_p.ALL_TIMER_d;}
							}else{t=0;}
						}else{t=0;}
					}
					int v;
					// Removal needs both auto-delete (FL bit 1) and a finished move tween,
					// combined with the act-end result t.
					if((OBJ_p.FL & 1)!=0 && OBJ_p.NOW_MOVE_TIMER_d>=OBJ_p.ALL_MOVE_TIMER_d){
						v=1;
					}else{
						v=0;
					}
					if((t & v)!=0){
						OBJ_p.FL|=4;
					}
#endregion

#region 尾聲

#region 尾聲1
					//整理單位旋轉角度
					if(OBJ_p.RA != 0){
						SPECIAL_DRAW.FIX_RA(ref OBJ_p.RA);
					}
#endregion
					
#region 尾聲2
					//整理單位現有動作與現有渲染指向器
					if(OBJ_p.ACT_DRAW_p!=null){
						OBJ_p.ATLAS_p=OBJ_p.ACT_DRAW_p.ATLAS_p;
						OBJ_p.SPRING_NAME=OBJ_p.ACT_DRAW_p.SPRITE_NAME;
					}
					
#endregion

#region 尾聲3
					//自動刪除該選項
					if(OBJ_p.NEXT_OPTIONS_p!=null){
						// Removes consecutive following options flagged for removal and stops at
						// the first one that is not flagged. Flagged options further on are
						// handled when the loop reaches their predecessor.
						while(true){
							if(OBJ_p.NEXT_OPTIONS_p==null){break;}
							if((OBJ_p.NEXT_OPTIONS_p.FL & 4)!=0){
								DEL_OPTIONS(OBJ[progress] , OBJ_p.NEXT_OPTIONS_p.OPTIONS);
							}else{
								break;
							}
						}
					}
#endregion
#endregion
				}
			}
			return 0;
		}

		//每禎更新 滑鼠 物件 與 子圖
		void Update(){
			// Resets mouse and selection to the no-hit markers, so without a camera nothing is
			// hovered this frame.
			double pass_sec=Time.deltaTime;
			MOUSE_X=-10000;
			MOUSE_Y=-10000;
			S_SELECT_OBJ_ID=-1;
			S_SELECT_OPTIONS=-1;

			// Prefers Camera.current and otherwise keeps or searches for a camera on the widget's
			// layer.
			if(Camera.current!=null){
				CAMERA_p=Camera.current;
			}else if(CAMERA_p==null){
				CAMERA_p=NGUITools.FindCameraForLayer(WIDGET_p.gameObject.layer);
			}
			if(CAMERA_p!=null){
				// Converts the mouse to the widget's local space: offset from the widget position,
				// scaled by the factor 360, then turned by the widget's negative z angle.
				S_VECTOR3=CAMERA_p.ScreenToWorldPoint(Input.mousePosition);
				S_VECTOR3.x-=WIDGET_p.transform.position.x;
				S_VECTOR3.y-=WIDGET_p.transform.position.y;
				S_VECTOR3.x*=360;
				S_VECTOR3.y*=360;
				MOUSE_X=S_VECTOR3.x;
				MOUSE_Y=S_VECTOR3.y;
				SPECIAL_DRAW.ROT_2D(ref MOUSE_X,ref MOUSE_Y,-WIDGET_p.transform.eulerAngles.z);

				//0:左鍵 1:右鍵 2:中鍵
				for(int key=0;key<3;key++){
					if(Input.GetMouseButton(key)){
						if(MOUSE_KEY[key]==0){MOUSE_KEY[key]=1;}
					}else{
						MOUSE_KEY[key]=0;
					}
				}
			}

			// Updating must come before drawing so sprites show this frame's frames and positions.
			// Drawing then records the hit that the next update uses.
			COUNT_ALL_OBJ(pass_sec);

			NEW_ALL_UISPRITE=0;
			for(int i=0;i<ALL_OBJ;i++){
				if(OBJ[i].CODE==0){continue;}
				SHOW_OBJ1(OBJ[i],null);
			}

			//移除這次沒有用到的子圖
			if(NEW_ALL_UISPRITE<ALL_UISPRITE){
				// Sprites past this frame's count are destroyed, which keeps the pool equal in
				// size to what was drawn.
				for(int i=NEW_ALL_UISPRITE;i<ALL_UISPRITE;i++){
					DestroyImmediate(UISPRITE[i].gameObject);
					UISPRITE[i]=null;
				}
			}
			ALL_UISPRITE=NEW_ALL_UISPRITE;

			// Hands this frame's hit to the next COUNT_ALL_OBJ pass.
			LAST_SELECT_OBJ_ID=S_SELECT_OBJ_ID;
			LAST_SELECT_OPTIONS=S_SELECT_OPTIONS;
		}

		//刪除全部物件
		public int DEL_ALL_OBJ(){
			// Resets each live master and its chain, then marks every slot free. The slot objects
			// stay allocated for CREATE_OBJ to reuse.
			for(int i=0;i<ALL_OBJ;i++){
				if(OBJ[i].CODE!=0){
					DEL_OBJ(OBJ[i]);
				}
			}
			ALL_OBJ=0;
			return 0;
		}

		//取得選單的答案
		public int GET_MENU_ANS(int menu_id){
			// Returns -1 for a missing menu. Otherwise it returns the last option number chosen by
			// a press, which is -1 until one happens.
			OBJ_STRUCT OBJ_p=GET_OBJ_STRUCT(menu_id);
			if(OBJ_p==null){return -1;}
			return OBJ_p.ANS;
		}

		#endregion
	}
}
