/*
 * Stand-in for the native controller library cncapi: a plain model of the CNC server and the
 * machine it drives, which can't be had here. It keeps all its state in memory, in one machine
 * per process, and moves nothing real: a jog or a line sets the joint positions at once.
 * Built as libcncapi.so by stubs/cncapi.targets for the tests and the example.
 */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

/* Result codes, numbered as eCncRC. */
enum { RC_OK = 0, RC_ERR = 1, RC_BUF_EMPTY = 2, RC_ERR_PAR = 3, RC_ERR_STATE = 4 };

/* States, numbered as eCncState. */
enum { ST_NOT_CONNECTED, ST_READY, ST_RUNNING, ST_PAUSED, ST_ABORTED, ST_JOGGING, ST_HANDWHEEL, ST_RENDERING };

enum { JOINT_READY_STATE = 1 };

#define JOINTS 6
#define IO_PORTS 8
#define VARIABLES 1000
#define CONFIG_SIZE 13541
#define JOINT_CFG_SIZE 93

#pragma pack(push, 1)
typedef struct
{
    signed char index;
    int state;
    int errorWord;
    double position;
    double reserved;
    double maxPositionError;
    int isHomed;
    int homeSensorStatus;
} JOINT_STS;

typedef struct
{
    int id;
    int invert;
    int value;
} IO_PORT_STS;
#pragma pack(pop)

static const char *connectionItems[] = { "stand-in usb", "stand-in ethernet" };
static const char *stateTexts[] = { "not connected", "ready", "running", "paused", "aborted", "jogging", "handwheel", "rendering" };
static const char *rcTexts[] = { "ok", "error", "buffer empty", "wrong parameter", "wrong state" };

static int connected;
static int state = ST_NOT_CONNECTED;
static unsigned char config[CONFIG_SIZE];
static unsigned char jointCfg[JOINTS][JOINT_CFG_SIZE];
static JOINT_STS jointSts[JOINTS];
static double jointPos[JOINTS];
static int jogAxis;
static IO_PORT_STS ioPorts[IO_PORTS];
static double variables[VARIABLES];
static int interpreterLine, execLine;
static int simulationMode, blockDelete, toolChangeNoHalt;
static double feed, feedOverride = 1.0;

static int ValidJoint(int joint)
{
    return joint >= 0 && joint < JOINTS;
}

static int ValidPort(int id)
{
    return id >= 1 && id <= IO_PORTS;
}

/* Moves the state from one state to another when connected and in that state. */
static int Move(int from, int to)
{
    if (!connected) return RC_ERR;
    if (state != from) return RC_ERR_STATE;
    state = to;
    return RC_OK;
}

/* Connection */
int CncConnectServer(const char *iniFileName)
{
    FILE *ini = iniFileName == NULL ? NULL : fopen(iniFileName, "r");

    if (ini == NULL) return RC_ERR;
    fclose(ini);
    connected = 1;
    state = ST_READY;
    return RC_OK;
}

int CncDisConnectServer(void)
{
    if (!connected) return RC_ERR;
    connected = 0;
    state = ST_NOT_CONNECTED;
    return RC_OK;
}

int CncIsServerConnected(void) { return connected; }

/* Configuration */
void *CncGetConfig(void) { return connected ? config : NULL; }

char *CncGetSetupPassword(void) { return (char *)config + 148; }

int CncGetMachineType(void)
{
    int machineType;

    memcpy(&machineType, config + 96, sizeof machineType);
    return machineType;
}

void *CncGetJointCfg(int joint) { return connected && ValidJoint(joint) ? jointCfg[joint] : NULL; }

int CncStoreIniFile(int overwrite) { (void)overwrite; return connected ? RC_OK : RC_ERR; }

int CncReInitialize(void) { return connected ? RC_OK : RC_ERR; }

int CncGetControllerConnectionNumberOfItems(void) { return sizeof connectionItems / sizeof connectionItems[0]; }

const char *CncGetControllerConnectionItem(int item)
{
    return item >= 0 && item < CncGetControllerConnectionNumberOfItems() ? connectionItems[item] : NULL;
}

/* State and job control */
int CncGetState(void) { return state; }

const char *CncGetStateText(int s)
{
    return s >= 0 && s < (int)(sizeof stateTexts / sizeof stateTexts[0]) ? stateTexts[s] : "unknown state";
}

int CncRunOrResumeJob(void)
{
    return Move(state == ST_PAUSED ? ST_PAUSED : ST_READY, ST_RUNNING);
}

int CncPauseJob(void) { return Move(ST_RUNNING, ST_PAUSED); }

int CncAbortJob(void) { return Move(state, ST_ABORTED); }

int CncReset(void) { return Move(state, ST_READY); }

int CncRewindJob(void)
{
    if (!connected) return RC_ERR;
    if (state == ST_RUNNING) return RC_ERR_STATE;
    state = ST_READY;
    interpreterLine = execLine = 0;
    return RC_OK;
}

int CncSearchLine(int line, const char *subroutine)
{
    (void)subroutine;
    if (!connected) return RC_ERR;
    if (state == ST_RUNNING) return RC_ERR_STATE;
    interpreterLine = execLine = line;
    return RC_OK;
}

int CncGetCurInterpreterLine(void) { return interpreterLine; }
int CncGetCurExecLine(void) { return execLine; }

/* Joints, jog and handwheel */
int CncStartJog2(int axis, double step, double velocityFactor, int continuous)
{
    (void)velocityFactor;
    if (!connected) return RC_ERR;
    if (!ValidJoint(axis)) return RC_ERR_PAR;
    if (state != ST_READY) return RC_ERR_STATE;
    if (continuous)
    {
        jogAxis = axis;
        state = ST_JOGGING;
    }
    else jointPos[axis] += step;
    return RC_OK;
}

int CncStopJog(int axis)
{
    if (!connected) return RC_ERR;
    if (!ValidJoint(axis)) return RC_ERR_PAR;
    return axis == jogAxis ? Move(ST_JOGGING, ST_READY) : RC_ERR_STATE;
}

int CncStartHandweelOperation(double multiplication, double vMax, int axis, int velMode, int n)
{
    (void)multiplication; (void)vMax; (void)velMode; (void)n;
    if (!connected) return RC_ERR;
    if (!ValidJoint(axis)) return RC_ERR_PAR;
    return Move(ST_READY, ST_HANDWHEEL);
}

int CncStopHandweelOperation(void) { return Move(ST_HANDWHEEL, ST_READY); }

double CncGetJointPos(int joint) { return ValidJoint(joint) ? jointPos[joint] : 0.0; }

void *CncGetJointStatus(int joint)
{
    JOINT_STS *sts;

    if (!connected || !ValidJoint(joint)) return NULL;
    sts = &jointSts[joint];
    memset(sts, 0, sizeof *sts);
    sts->index = (signed char)joint;
    sts->state = JOINT_READY_STATE;
    sts->position = jointPos[joint];
    sts->isHomed = 1;
    return sts;
}

/* Runs one line: X Y Z A B C move joints 0 to 5 to their numbers, F sets the feed. */
int CncRunSingleLine(const char *text)
{
    static const char axes[] = "XYZABC";

    if (!connected) return RC_ERR;
    if (text == NULL || *text == 0) return RC_ERR_PAR;
    if (state != ST_READY) return RC_ERR_STATE;
    while (*text)
    {
        char letter = (char)toupper((unsigned char)*text++);
        char *end;
        double number = strtod(text, &end);
        const char *axis = strchr(axes, letter);

        if (end == text) continue;
        text = end;
        if (axis != NULL) jointPos[axis - axes] = number;
        else if (letter == 'F') feed = number;
    }
    return RC_OK;
}

double CncGetActualFeed(void) { return feed; }

/* IO */
void *CncGetIOStatus(int id)
{
    if (!connected || !ValidPort(id)) return NULL;
    ioPorts[id - 1].id = id;
    return &ioPorts[id - 1];
}

int CncSetOutput(int id, int value)
{
    if (!connected) return RC_ERR;
    if (!ValidPort(id)) return RC_ERR_PAR;
    ioPorts[id - 1].value = value;
    return RC_OK;
}

/* Variables and options */
void CncSetVariable(int index, double value)
{
    if (index >= 0 && index < VARIABLES) variables[index] = value;
}

double CncGetVariable(int index) { return index >= 0 && index < VARIABLES ? variables[index] : 0.0; }

static int SetFlag(int *flag, int value)
{
    if (!connected) return RC_ERR;
    *flag = value;
    return RC_OK;
}

int CncSetSimulationMode(int sim) { return SetFlag(&simulationMode, sim); }
int CncEnableBlockDelete(int enable) { return SetFlag(&blockDelete, enable); }
int CncSetToolChangeNoHalt(int enable) { return SetFlag(&toolChangeNoHalt, enable); }
int CncGetSimulationMode(void) { return simulationMode; }
int CncGetBlockDelete(void) { return blockDelete; }
int CncGetToolChangeNoHalt(void) { return toolChangeNoHalt; }

int CncSetFeedOverride(double factor)
{
    if (!connected) return RC_ERR;
    feedOverride = factor;
    return RC_OK;
}

double CncGetActualFeedOverride(void) { return feedOverride; }

int CncStartRenderGraph(int disable, int enable)
{
    (void)disable;
    return enable ? Move(ST_READY, ST_RENDERING) : Move(ST_RENDERING, ST_READY);
}

/* Readings of an idle machine */
int CncGetFifoSize(void) { return 1000; }
int CncGetFifoFreeSize(void) { return 1000; }
int CncGetMotionEnabled(void) { return connected; }
int CncIsCapturing(void) { return 0; }
int CncGetIsCaptured(void) { return 0; }
int CncGetFifoError(void) { return 0; }
int CncGetEMStopActive(void) { return 0; }
int CncGetSwLimitError(void) { return 0; }
double CncGetSpindleSpeed(void) { return 0.0; }
int CncGetSyncPulseAvailable(void) { return 0; }
int CncGetSyncCount(void) { return 0; }
int CncGetHandWheelCount1(void) { return 0; }
int CncGetHandWheelCount2(void) { return 0; }
double CncGetActualToolZOffset(void) { return 0.0; }
double CncGetActualToolXOffset(void) { return 0.0; }
int CncGetSingleStepMode(void) { return 0; }
int CncInMillimeterMode(void) { return 1; }

const char *CncGetRCText(int rc)
{
    return rc >= 0 && rc < (int)(sizeof rcTexts / sizeof rcTexts[0]) ? rcTexts[rc] : "unknown result code";
}
