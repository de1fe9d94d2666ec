-- The application's tables (database `lms`). Run by scripts/start.sh on a fresh data folder.
-- Flags and ids the code reads as ints are INT (never TINYINT(1)); user and org ids come from the
-- authority server and are VARCHAR(50). Table names are in the case the code writes them
-- (the server runs with lower_case_table_names=1).

-- Plans

CREATE TABLE Plan (
    PlanID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    TypeID INT NOT NULL,
    PlanName VARCHAR(200) NOT NULL,
    Descrip TEXT NULL,
    BeginTime DATETIME NOT NULL,
    EndTime DATETIME NOT NULL,
    IsCanApply INT NOT NULL DEFAULT 0,
    ApplyNum INT NOT NULL DEFAULT 0,
    State INT NOT NULL DEFAULT 0,
    StepType INT NOT NULL DEFAULT 0,
    Deleted INT NOT NULL DEFAULT 0,
    LastWriteTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE ApplyPlan (
    ApplyID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    PlanID INT NOT NULL,
    UserID VARCHAR(50) NOT NULL,
    ApplyType INT NOT NULL DEFAULT 0,
    ApplyTime DATETIME NULL,
    ApplyTrainAetiology TEXT NULL,
    IsPass INT NOT NULL DEFAULT 0,
    AuditerID VARCHAR(50) NULL,
    AuditTime DATETIME NULL,
    AuditCause VARCHAR(500) NULL,
    Deleted INT NOT NULL DEFAULT 0,
    LastWriteTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Who a plan (Type 1), a course or a stand-alone exam (Type 3) is for: ComeFromCon is its id;
-- ConditionType is the bottom organisation type's id (ConditionValue an organisation id),
-- '4' white list or '5' black list (ConditionValue a user id).
CREATE TABLE QueryCondition (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    Type INT NOT NULL,
    ComeFromCon INT NOT NULL,
    ConditionType VARCHAR(50) NOT NULL,
    ConditionValue VARCHAR(50) NOT NULL,
    KEY (Type, ComeFromCon)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Plan types: top-level rows have ParentID -1; FullCode is the parent's code + ":" + TypeID.
CREATE TABLE PlanType (
    TypeID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    ParentID INT NOT NULL DEFAULT -1,
    Name VARCHAR(100) NOT NULL,
    Descrip VARCHAR(500) NULL,
    FullCode VARCHAR(500) NULL,
    Deleted INT NOT NULL DEFAULT 0,
    LastWriteTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- A plan's activities: Type 1 course, 2 exam, 3 homework, 4 offline; ActivityID is the course,
-- plan exam set or homework set (0 = not set up yet).
CREATE TABLE Activity (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    PlanID INT NOT NULL,
    Name VARCHAR(200) NOT NULL,
    Type INT NOT NULL,
    ActivityID INT NOT NULL DEFAULT 0,
    SetID INT NOT NULL DEFAULT 0,
    Deleted INT NOT NULL DEFAULT 0,
    LastWriteTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    KEY (PlanID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE ActivityInPlan (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    PlanID INT NOT NULL,
    ActivityID INT NOT NULL,
    LastWriteTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Conditions on an activity's result (minutes learned for a course, score otherwise):
-- ConditionType 1 activity passed, 2 plan finished, 3 shared; LessThan '' = no upper bound.
CREATE TABLE Conditions (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    PlanID INT NOT NULL,
    ActivityID INT NOT NULL,
    ActivityType INT NOT NULL,
    ConditionType INT NOT NULL,
    GreaterEqual VARCHAR(20) NOT NULL,
    LessThan VARCHAR(20) NOT NULL DEFAULT '',
    LastWriteTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    KEY (PlanID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- The entry condition of an activity: condition ids joined by $ (and) and | (or), e.g. "12$13|14".
-- CONDITION is reserved: quote it.
CREATE TABLE ConditionSet (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    PlanID INT NOT NULL,
    ActivityID INT NOT NULL,
    `Condition` VARCHAR(500) NOT NULL,
    LastWriteTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    KEY (PlanID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- The steps of a line-type plan (LineCode 'A'), in sort order: the step's activity, its pass
-- condition and its entry condition set (0 for the first step).
CREATE TABLE Plan_Step (
    ID CHAR(36) NOT NULL PRIMARY KEY,
    PlanId INT NOT NULL,
    LineCode VARCHAR(10) NOT NULL,
    LineName VARCHAR(100) NOT NULL DEFAULT '',
    sort INT NOT NULL,
    StepActivity INT NOT NULL,
    StepConditionId INT NOT NULL,
    StepConitionSetId INT NOT NULL DEFAULT 0,
    KEY (PlanId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Courses

CREATE TABLE Course (
    CourseID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    TypeID INT NOT NULL,
    Name VARCHAR(200) NOT NULL,
    Descrip TEXT NULL,
    Minutes INT NOT NULL DEFAULT 0,
    Cost DECIMAL(10,2) NOT NULL DEFAULT 0,
    Point INT NOT NULL DEFAULT 0,
    Credit INT NOT NULL DEFAULT 0,
    IsCanApply INT NOT NULL DEFAULT 0,
    IsMustExam INT NOT NULL DEFAULT 0,
    State INT NOT NULL DEFAULT 0,
    Remark VARCHAR(1000) NULL,
    PhotoPath VARCHAR(255) NULL,
    Deleted INT NOT NULL DEFAULT 0,
    LastWriteTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Course types: top-level rows have ParentID -1; FullCode is the parent's code + ":" + TypeID.
CREATE TABLE CourseType (
    TypeID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    ParentID INT NOT NULL DEFAULT -1,
    Name VARCHAR(100) NOT NULL,
    Descrip VARCHAR(500) NULL,
    FullCode VARCHAR(500) NULL,
    Deleted INT NOT NULL DEFAULT 0,
    LastWriteTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- The courses of a post (organisation).
CREATE TABLE CourseToOrg (
    Id CHAR(36) NOT NULL PRIMARY KEY,
    CourseId INT NOT NULL,
    OrgId VARCHAR(50) NOT NULL,
    KEY (OrgId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Minutes a user has learned a course: Module 1 my courses, 2 licence, 3 plan (ModuleID its id).
CREATE TABLE LearnTime (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    UserID VARCHAR(50) NOT NULL,
    Module INT NOT NULL,
    ModuleID INT NOT NULL,
    CourseID INT NOT NULL,
    TotalTime INT NOT NULL DEFAULT 0,
    LastWriteTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Abilities (States 1 = in use) and the courses that belong to each.
CREATE TABLE Ability (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    Name VARCHAR(200) NOT NULL,
    Descrip TEXT NULL,
    States INT NOT NULL DEFAULT 0,
    Deleted INT NOT NULL DEFAULT 0,
    LastWriteTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE AbilityCourse (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    AbilityID INT NOT NULL,
    CourseID INT NOT NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ID stays the first column: ApplyCourseLFRM reads Rows[0][0] as the ID.
CREATE TABLE ApplyCourse (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    ApplierID VARCHAR(50) NOT NULL,
    ApplyCourseID INT NOT NULL,
    ApplyCourseAetiology TEXT NULL,
    ApplyTime DATETIME NULL,
    AuditID INT NOT NULL DEFAULT 0,
    AuditerID VARCHAR(50) NULL,
    AuditTime DATETIME NULL,
    AuditCause VARCHAR(500) NULL,
    Deleted INT NOT NULL DEFAULT 0,
    LastWriteTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- A course's files: FileType is the extension without the dot, FilePath the stored file name
-- (under Upload/CourseAdjunct) or, for a SCORM package, its folder; FIleSize in bytes.
CREATE TABLE CourseAdjunct (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    CourseID INT NOT NULL,
    Sort INT NOT NULL DEFAULT 1,
    FileType VARCHAR(20) NULL,
    FileName VARCHAR(255) NULL,
    FilePath VARCHAR(255) NULL,
    FIleSize VARCHAR(20) NULL,
    LastWriteTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    KEY (CourseID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- The SCOs of an unpacked SCORM package (SCORMLib stand-in), in manifest order (SortHeight).
-- ID is VARCHAR: the driver reads CHAR(36) as a Guid.
CREATE TABLE SCOData (
    ID VARCHAR(36) NOT NULL PRIMARY KEY,
    CourseID INT NOT NULL,
    AdjunctID INT NOT NULL,
    Title VARCHAR(255) NULL,
    SCOEntryPoint VARCHAR(500) NULL,
    SortHeight INT NOT NULL DEFAULT 0,
    KEY (AdjunctID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- A learner's attempt at a SCO (SCORMLib stand-in): its id goes to the SCORM player as SCOInstanceID.
CREATE TABLE SCOInstance (
    ID VARCHAR(36) NOT NULL PRIMARY KEY,
    UserID VARCHAR(50) NOT NULL,
    SCOID VARCHAR(36) NOT NULL,
    LastWriteTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    KEY (UserID, SCOID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Study notes.
CREATE TABLE LearnNote (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    UserID VARCHAR(50) NOT NULL,
    CourseID INT NOT NULL,
    Contents VARCHAR(1000) NULL,
    LastWriteTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    KEY (UserID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Ratings: one per user and object (ObjectType 0 library, 1 course, 2 licence, 3 plan).
CREATE TABLE SatisfactionDegree (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    UserID VARCHAR(50) NOT NULL,
    ObjectType INT NOT NULL,
    ObjectID INT NOT NULL,
    Degree INT NOT NULL,
    LastWriteTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    UNIQUE KEY (UserID, ObjectType, ObjectID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Question bank and exams

CREATE TABLE ExamQuestion (
    ThemaID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    CourseID INT NOT NULL,
    Type INT NOT NULL,
    Question TEXT NULL,
    Answer TEXT NULL,
    Difficulty INT NOT NULL DEFAULT 0,
    State INT NOT NULL DEFAULT 0,
    Mark INT NOT NULL DEFAULT 0,
    Parse TEXT NULL,
    Remark VARCHAR(1000) NULL,
    CreateTime DATETIME NULL,
    Deleted INT NOT NULL DEFAULT 0,
    LastWriteTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- The options of a question, A..H in OptionID order; OptionType 1 text, 2 picture, 3 sound (Content is
-- then the file's path under Exam/ImageAnswer/). True/false questions have one empty option, essays
-- one holding the reference answer, cloze questions one per blank.
CREATE TABLE ExamOptions (
    OptionID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    ThemaID INT NOT NULL,
    Content TEXT NULL,
    OptionType INT NOT NULL DEFAULT 1,
    LastWriteTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    KEY (ThemaID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Course ("elective") exam settings, exam type 1. ExamTime is text in the model; ExamDate is the
-- number of days after approval in which the exam may be taken.
CREATE TABLE ExemOptionsSetting (
    ExamID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    CourseID INT NOT NULL,
    ExamTime VARCHAR(20) NULL,
    ExamDate INT NOT NULL DEFAULT 0,
    PassMark INT NOT NULL DEFAULT 0,
    IsCanRetry INT NOT NULL DEFAULT 0,
    ReExam INT NOT NULL DEFAULT 0,
    SetType INT NOT NULL DEFAULT 0,
    SetMarkType INT NOT NULL DEFAULT 0,
    ShowAnswer INT NOT NULL DEFAULT 0,
    Exercise INT NOT NULL DEFAULT 0,
    RadioButtons INT NOT NULL DEFAULT 0,
    RadioEasy INT NOT NULL DEFAULT 0,
    RadioCommonly INT NOT NULL DEFAULT 0,
    RadioHard INT NOT NULL DEFAULT 0,
    CheckBoxs INT NOT NULL DEFAULT 0,
    CheckEasy INT NOT NULL DEFAULT 0,
    CheckCommonly INT NOT NULL DEFAULT 0,
    CheckHard INT NOT NULL DEFAULT 0,
    Opinions INT NOT NULL DEFAULT 0,
    OpinionsEasy INT NOT NULL DEFAULT 0,
    OpinionsCommonly INT NOT NULL DEFAULT 0,
    OpinionsHard INT NOT NULL DEFAULT 0,
    Answer INT NOT NULL DEFAULT 0,
    AnswerEasy INT NOT NULL DEFAULT 0,
    AnswerCommonly INT NOT NULL DEFAULT 0,
    AnswerHard INT NOT NULL DEFAULT 0,
    Cloze INT NOT NULL DEFAULT 0,
    ClozeEasy INT NOT NULL DEFAULT 0,
    ClozeCommonly INT NOT NULL DEFAULT 0,
    ClozeHard INT NOT NULL DEFAULT 0,
    LastWriteTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- The score of one question of each type, for settings that give marks per type (SetMarkType 2);
-- Type is the exam category (1 course, 2 plan, 3 ability, 4 standalone). CHECK is reserved: quote it.
CREATE TABLE ExamQuestionMark (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    ExamID INT NOT NULL,
    Type INT NOT NULL,
    Radio INT NOT NULL DEFAULT 0,
    `Check` INT NOT NULL DEFAULT 0,
    Options INT NOT NULL DEFAULT 0,
    Answer INT NOT NULL DEFAULT 0,
    Cloze INT NOT NULL DEFAULT 0,
    LastWriteTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    KEY (ExamID, Type)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Plan exam settings, exam type 2.
CREATE TABLE PlanExamSet (
    ExamID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    ExamName VARCHAR(200) NOT NULL,
    ExamType INT NOT NULL DEFAULT 0,
    ExamTime INT NOT NULL DEFAULT 0,
    PassMark INT NOT NULL DEFAULT 0,
    IsCanRetry INT NOT NULL DEFAULT 0,
    ReExam INT NOT NULL DEFAULT 0,
    SetType INT NOT NULL DEFAULT 0,
    SetMarkType INT NOT NULL DEFAULT 0,
    ShowAnswer INT NOT NULL DEFAULT 0,
    Exercise INT NOT NULL DEFAULT 0,
    State INT NOT NULL DEFAULT 0,
    RadioButtons INT NOT NULL DEFAULT 0,
    CheckBoxs INT NOT NULL DEFAULT 0,
    Opinions INT NOT NULL DEFAULT 0,
    Answer INT NOT NULL DEFAULT 0,
    Cloze INT NOT NULL DEFAULT 0,
    LastWriteTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- The courses of a plan exam and the questions drawn from each, by type and difficulty.
CREATE TABLE PlanExamJoinTable (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    ExamNameID INT NOT NULL,
    CourseID INT NOT NULL,
    RadioButtons INT NOT NULL DEFAULT 0,
    RadioEasy INT NOT NULL DEFAULT 0,
    RadioCommonly INT NOT NULL DEFAULT 0,
    RadioHard INT NOT NULL DEFAULT 0,
    CheckBoxs INT NOT NULL DEFAULT 0,
    CheckEasy INT NOT NULL DEFAULT 0,
    CheckCommonly INT NOT NULL DEFAULT 0,
    CheckHard INT NOT NULL DEFAULT 0,
    Opinions INT NOT NULL DEFAULT 0,
    OpinionsEasy INT NOT NULL DEFAULT 0,
    OpinionsCommonly INT NOT NULL DEFAULT 0,
    OpinionsHard INT NOT NULL DEFAULT 0,
    Answer INT NOT NULL DEFAULT 0,
    AnswerEasy INT NOT NULL DEFAULT 0,
    AnswerCommonly INT NOT NULL DEFAULT 0,
    AnswerHard INT NOT NULL DEFAULT 0,
    Cloze INT NOT NULL DEFAULT 0,
    ClozeEasy INT NOT NULL DEFAULT 0,
    ClozeCommonly INT NOT NULL DEFAULT 0,
    ClozeHard INT NOT NULL DEFAULT 0,
    KEY (ExamNameID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Homework of a plan: Mark is the total score; types 1..4 only (no cloze). State 1 = released.
CREATE TABLE HomeWorkSet (
    HomeWorkID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    HomeWorkName VARCHAR(200) NOT NULL,
    Mark INT NOT NULL DEFAULT 0,
    SetMarkType INT NOT NULL DEFAULT 0,
    RadioButtons INT NOT NULL DEFAULT 0,
    CheckBoxs INT NOT NULL DEFAULT 0,
    Opinions INT NOT NULL DEFAULT 0,
    Answer INT NOT NULL DEFAULT 0,
    State INT NOT NULL DEFAULT 0,
    LastWriteTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- The courses of a homework and the questions drawn from each, by type and difficulty.
CREATE TABLE HomeWorkSetJoinTable (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    HomeWorkID INT NOT NULL,
    CourseID INT NOT NULL,
    RadioButtons INT NOT NULL DEFAULT 0,
    RadioEasy INT NOT NULL DEFAULT 0,
    RadioCommonly INT NOT NULL DEFAULT 0,
    RadioHard INT NOT NULL DEFAULT 0,
    CheckBoxs INT NOT NULL DEFAULT 0,
    CheckEasy INT NOT NULL DEFAULT 0,
    CheckCommonly INT NOT NULL DEFAULT 0,
    CheckHard INT NOT NULL DEFAULT 0,
    Opinions INT NOT NULL DEFAULT 0,
    OpinionsEasy INT NOT NULL DEFAULT 0,
    OpinionsCommonly INT NOT NULL DEFAULT 0,
    OpinionsHard INT NOT NULL DEFAULT 0,
    Answer INT NOT NULL DEFAULT 0,
    AnswerEasy INT NOT NULL DEFAULT 0,
    AnswerCommonly INT NOT NULL DEFAULT 0,
    AnswerHard INT NOT NULL DEFAULT 0,
    KEY (HomeWorkID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- The score of one question of each type of a homework marked per type (SetMarkType 2). CHECK is reserved: quote it.
CREATE TABLE HomeWorkQuestionMark (
    HomeWorkID INT NOT NULL PRIMARY KEY,
    Radio INT NOT NULL DEFAULT 0,
    `Check` INT NOT NULL DEFAULT 0,
    Options INT NOT NULL DEFAULT 0,
    Answer INT NOT NULL DEFAULT 0,
    LastWriteTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- The one shared paper of a homework.
CREATE TABLE SameHomeWorkQuestion (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    HomeWorkID INT NOT NULL,
    CourseID INT NOT NULL,
    ThemaID INT NOT NULL,
    KEY (HomeWorkID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Standalone exam settings, exam type 4.
CREATE TABLE AloneExamSet (
    ExamID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    ExamName VARCHAR(200) NOT NULL,
    ExamType INT NOT NULL DEFAULT 0,
    ExamTime INT NOT NULL DEFAULT 0,
    StartTime DATETIME NOT NULL,
    EndTime DATETIME NOT NULL,
    PassMark INT NOT NULL DEFAULT 0,
    IsCanRetry INT NOT NULL DEFAULT 0,
    ReExam INT NOT NULL DEFAULT 0,
    SetType INT NOT NULL DEFAULT 0,
    SetMarkType INT NOT NULL DEFAULT 0,
    ShowAnswer INT NOT NULL DEFAULT 0,
    Exercise INT NOT NULL DEFAULT 0,
    RadioButtons INT NOT NULL DEFAULT 0,
    CheckBoxs INT NOT NULL DEFAULT 0,
    Opinions INT NOT NULL DEFAULT 0,
    Answer INT NOT NULL DEFAULT 0,
    Cloze INT NOT NULL DEFAULT 0,
    state INT NOT NULL DEFAULT 0,
    LastWriteTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- The courses of a standalone exam and the questions drawn from each, by type and difficulty.
CREATE TABLE AloneExamSetJoinTable (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    ExamNameID INT NOT NULL,
    CourseID INT NOT NULL,
    RadioButtons INT NOT NULL DEFAULT 0,
    RadioEasy INT NOT NULL DEFAULT 0,
    RadioCommonly INT NOT NULL DEFAULT 0,
    RadioHard INT NOT NULL DEFAULT 0,
    CheckBoxs INT NOT NULL DEFAULT 0,
    CheckEasy INT NOT NULL DEFAULT 0,
    CheckCommonly INT NOT NULL DEFAULT 0,
    CheckHard INT NOT NULL DEFAULT 0,
    Opinions INT NOT NULL DEFAULT 0,
    OpinionsEasy INT NOT NULL DEFAULT 0,
    OpinionsCommonly INT NOT NULL DEFAULT 0,
    OpinionsHard INT NOT NULL DEFAULT 0,
    Answer INT NOT NULL DEFAULT 0,
    AnswerEasy INT NOT NULL DEFAULT 0,
    AnswerCommonly INT NOT NULL DEFAULT 0,
    AnswerHard INT NOT NULL DEFAULT 0,
    Cloze INT NOT NULL DEFAULT 0,
    ClozeEasy INT NOT NULL DEFAULT 0,
    ClozeCommonly INT NOT NULL DEFAULT 0,
    ClozeHard INT NOT NULL DEFAULT 0,
    KEY (ExamNameID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- The candidates of a standalone exam.
CREATE TABLE AloneExamUsers (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    ExamID INT NOT NULL,
    UserID VARCHAR(50) NOT NULL,
    KEY (ExamID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Ability exam settings, exam type 3: one course, counts per type and difficulty.
CREATE TABLE AbilitiesExamSet (
    ExamID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    CourseID INT NOT NULL,
    ExamName VARCHAR(200) NOT NULL,
    ExamTime INT NOT NULL DEFAULT 0,
    PassMark INT NOT NULL DEFAULT 0,
    IsCanRetry INT NOT NULL DEFAULT 0,
    ReExam INT NOT NULL DEFAULT 0,
    SetType INT NOT NULL DEFAULT 0,
    SetMarkType INT NOT NULL DEFAULT 0,
    ShowAnswer INT NOT NULL DEFAULT 0,
    Exercise INT NOT NULL DEFAULT 0,
    RadioButtons INT NOT NULL DEFAULT 0,
    RadioEasy INT NOT NULL DEFAULT 0,
    RadioCommonly INT NOT NULL DEFAULT 0,
    RadioHard INT NOT NULL DEFAULT 0,
    CheckBoxs INT NOT NULL DEFAULT 0,
    CheckEasy INT NOT NULL DEFAULT 0,
    CheckCommonly INT NOT NULL DEFAULT 0,
    CheckHard INT NOT NULL DEFAULT 0,
    Opinions INT NOT NULL DEFAULT 0,
    OpinionsEasy INT NOT NULL DEFAULT 0,
    OpinionsCommonly INT NOT NULL DEFAULT 0,
    OpinionsHard INT NOT NULL DEFAULT 0,
    Answer INT NOT NULL DEFAULT 0,
    AnswerEasy INT NOT NULL DEFAULT 0,
    AnswerCommonly INT NOT NULL DEFAULT 0,
    AnswerHard INT NOT NULL DEFAULT 0,
    Cloze INT NOT NULL DEFAULT 0,
    ClozeEasy INT NOT NULL DEFAULT 0,
    ClozeCommonly INT NOT NULL DEFAULT 0,
    ClozeHard INT NOT NULL DEFAULT 0,
    LastWriteTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- The one shared paper of an exam set with SetType 2 (Type = exam category 2 plan, 3 ability, 4 standalone).
CREATE TABLE SameQuestion (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    ExamNameID INT NOT NULL,
    CourseID INT NOT NULL,
    ThemaID INT NOT NULL,
    Type INT NOT NULL,
    KEY (ExamNameID, Type)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Messages to users; Comefrom 4 = exam notice, whose RecID is a comma list of user ids, URLText2 the
-- exam id and URL2 its start time.
CREATE TABLE SMessage (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    SenderID VARCHAR(50) NULL,
    RecID TEXT NULL,
    Comefrom INT NOT NULL DEFAULT 0,
    Title VARCHAR(200) NULL,
    Contents VARCHAR(500) NULL,
    URL VARCHAR(500) NULL,
    URL2 VARCHAR(100) NULL,
    URLText2 VARCHAR(100) NULL,
    ReadState INT NOT NULL DEFAULT 0,
    SMSState VARCHAR(10) NULL,
    SendTime DATETIME NULL,
    RecTime DATETIME NULL,
    LastWriteTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE LogOperate (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    UserId VARCHAR(50) NULL,
    OperateName VARCHAR(200) NULL,
    OperateDetail VARCHAR(1000) NULL,
    OperateResult VARCHAR(200) NULL,
    OperateModule VARCHAR(100) NULL,
    OperateFunction VARCHAR(100) NULL,
    OperateSubSys VARCHAR(100) NULL,
    ObjectName VARCHAR(100) NULL,
    OperateDateTime DATETIME NOT NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- One row per user and exam (Type = exam category 1..4). ExamMark is -1 while a sitting runs;
-- IsPass 1 passed, 2 not; state 0 = essay answers not yet marked, 1 = marked.
CREATE TABLE UserExamMark (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    UserID VARCHAR(50) NOT NULL,
    ExamID INT NOT NULL,
    Type INT NOT NULL,
    ExamMark INT NOT NULL DEFAULT -1,
    ExamTime DATETIME NOT NULL,
    IsPass INT NOT NULL DEFAULT 2,
    IsCurrentFinish INT NOT NULL DEFAULT 0,
    ReExamTime INT NOT NULL DEFAULT 0,
    UseTime INT NOT NULL DEFAULT 0,
    state INT NOT NULL DEFAULT 0,
    LastWriteTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- A candidate's answer to one question of a sitting (Type = exam category 1..4), placed empty when the
-- paper is drawn and filled as the candidate moves on; several choices are written as letters ("AC"),
-- cloze blanks joined with |ALLAN|. Mark holds the points an essay answer is given.
CREATE TABLE UserAnswer (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    UserID VARCHAR(50) NOT NULL,
    ExamNameID INT NOT NULL,
    ThemaID INT NOT NULL,
    Type INT NOT NULL,
    Answer TEXT NULL,
    Mark INT NULL,
    LastWriteTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    KEY (UserID, ExamNameID, Type)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Knowledge

CREATE TABLE Knowledge_E (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    ClassID INT NOT NULL,
    Title VARCHAR(200) NULL,
    Content LONGTEXT NULL,
    Keyword VARCHAR(100) NULL,
    UserID VARCHAR(50) NULL,
    UserName VARCHAR(50) NULL,
    ClickRate INT NOT NULL DEFAULT 0,
    CreateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    LastWriteTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Files of a knowledge item: Type 1 company (Knowledge_E), 2 personal; Size in KB.
CREATE TABLE Attachment (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    KnowledgeID INT NOT NULL,
    Type INT NOT NULL,
    Name VARCHAR(255) NULL,
    Address VARCHAR(500) NULL,
    Size INT NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Company knowledge categories: a tree, top level ParentID -1.
CREATE TABLE KnowledgeClass_E (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    ParentID INT NOT NULL DEFAULT -1,
    ClassName VARCHAR(100) NOT NULL,
    LastWriteTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Each member's own knowledge categories (a flat list).
CREATE TABLE KnowledgeClass_P (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    UserID VARCHAR(50) NOT NULL,
    ClassName VARCHAR(100) NOT NULL,
    LastWriteTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Personal knowledge: Publish 1 shown to others; Status 0 none, 1 transfer applied, 2 agreed, 3 refused.
CREATE TABLE Knowledge_P (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    ClassID INT NOT NULL,
    Title VARCHAR(200) NULL,
    Content LONGTEXT NULL,
    Keyword VARCHAR(100) NULL,
    UserID VARCHAR(50) NULL,
    UserName VARCHAR(50) NULL,
    ClickRate INT NOT NULL DEFAULT 0,
    Publish INT NOT NULL DEFAULT 1,
    Status INT NOT NULL DEFAULT 0,
    CreateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    LastWriteTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Comments on a knowledge item (Type 1 company, 2 personal) and the author's reply.
CREATE TABLE Comment (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    KnowledgeID INT NOT NULL,
    Type INT NOT NULL,
    UserID VARCHAR(50) NULL,
    UserName VARCHAR(50) NULL,
    Content TEXT NULL,
    Reply TEXT NULL,
    CreateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Questions and answers: a question's ClassID is a company knowledge category (a leaf); IsEnd 1 once
-- the asker picks the best answer; IsTransfer 1 once turned into personal knowledge.
CREATE TABLE Questions (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    ClassID INT NOT NULL,
    Title VARCHAR(200) NULL,
    Content TEXT NULL,
    Keyword VARCHAR(100) NULL,
    UserID VARCHAR(50) NULL,
    UserName VARCHAR(50) NULL,
    ClickRate INT NOT NULL DEFAULT 0,
    IsEnd INT NOT NULL DEFAULT 0,
    IsTransfer INT NOT NULL DEFAULT 0,
    CreateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    LastWriteTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Answers to a question: one best answer, and up to two more the asker accepts (TrueAnswer).
CREATE TABLE Answers (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    QuestionID INT NOT NULL,
    UserID VARCHAR(50) NULL,
    UserName VARCHAR(50) NULL,
    Content TEXT NULL,
    IsBestAnswer INT NOT NULL DEFAULT 0,
    TrueAnswer INT NOT NULL DEFAULT 0,
    CommentTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    KEY (QuestionID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- What the asker adds to an open question.
CREATE TABLE QuestionAddition (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    QuestionID INT NOT NULL,
    Content TEXT NULL,
    LastWriteTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    KEY (QuestionID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Points a member earns (2 for a best answer, 1 for an accepted one, 5 for knowledge taken into the
-- company's); a member's total falls in one grade's LowLimit..HighLimit.
CREATE TABLE Points (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    UserID VARCHAR(50) NOT NULL,
    UserName VARCHAR(50) NULL,
    Point INT NOT NULL DEFAULT 0,
    LastWriteTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    KEY (UserID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE Grade (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    Name VARCHAR(100) NOT NULL,
    ImageUrl VARCHAR(500) NULL,
    Rank INT NOT NULL,
    LowLimit INT NOT NULL,
    HighLimit INT NOT NULL,
    LastWriteTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Surveys

CREATE TABLE Survey (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    Theme VARCHAR(200) NOT NULL,
    Publisher VARCHAR(50) NULL,
    Published DATETIME NOT NULL,
    Maturity DATETIME NOT NULL,
    State INT NOT NULL DEFAULT 0,
    LastWriteTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE SurveySubject (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    SurveyID INT NOT NULL,
    Questions VARCHAR(500) NOT NULL,
    InvestigationTypes INT NOT NULL,
    LastWriteTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    INDEX (SurveyID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE SurveyOption (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    SubjectID INT NOT NULL UNIQUE,
    Contents TEXT NOT NULL,
    times TEXT NOT NULL,
    LastWriteTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE SurveyAnswers (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    SurveyID INT NOT NULL,
    SubjectID INT NOT NULL,
    userid VARCHAR(50) NOT NULL,
    Answers TEXT NOT NULL,
    LastWriteTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    INDEX (SurveyID),
    INDEX (SubjectID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Announcements

CREATE TABLE Affiche (
    AfficheID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    Title VARCHAR(200) NULL,
    Contents LONGTEXT NULL,
    Publisher VARCHAR(100) NULL,
    PublishTime DATETIME NOT NULL,
    MatureTime DATETIME NULL,
    Remark VARCHAR(500) NULL,
    LastWriteTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Licences

CREATE TABLE License (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    Name VARCHAR(200) NOT NULL,
    Descrip TEXT NULL,
    State INT NOT NULL DEFAULT 0,
    Deleted INT NOT NULL DEFAULT 0,
    LastWriteTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- states: 0 waiting for approval.
CREATE TABLE ApplyLicense (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    LicenseID INT NOT NULL,
    UserID VARCHAR(50) NOT NULL,
    states INT NOT NULL DEFAULT 0,
    ApplyTime DATETIME NULL,
    AuditerID VARCHAR(50) NULL,
    AuditTime DATETIME NULL,
    AuditCause VARCHAR(500) NULL,
    LastWriteTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- One row per login: the user and the post (position organisation) he logged in under.
CREATE TABLE PostHistory (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    UserID VARCHAR(50) NOT NULL,
    PostID VARCHAR(50) NULL,
    LoginTime DATETIME NOT NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Login control

-- Periods in which login is forbidden: WeekDay 1 (Monday) .. 7 (Sunday), StartTime..EndTime.
CREATE TABLE LoginTimeLimit (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    WeekDay INT NOT NULL,
    StartTime TIME NOT NULL,
    EndTime TIME NOT NULL,
    LastWriteTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Users exempt from LoginTimeLimit.
CREATE TABLE LoginTimeUserUnLimit (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    UserID VARCHAR(50) NOT NULL,
    LastWriteTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- The token of each user's latest login (single sign-on check).
CREATE TABLE OnlineCheck (
    UserID VARCHAR(50) NOT NULL PRIMARY KEY,
    Token VARCHAR(20) NOT NULL,
    LastWriteTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Each user's password-recovery question and answer (set once).
CREATE TABLE GetBackPWD (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    UserID VARCHAR(50) NOT NULL,
    Question VARCHAR(200) NOT NULL,
    Answer VARCHAR(200) NOT NULL,
    LastWriteTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Job-interview exams: the post, the counts per question type (1..4), the per-course counts and
-- the hand-picked questions. State 1 = published.
CREATE TABLE JobInterviewSet (
    JobID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    JobName VARCHAR(200) NOT NULL,
    Post VARCHAR(200) NOT NULL,
    ExamTime INT NOT NULL DEFAULT 0,
    State INT NOT NULL DEFAULT 0,
    RadioButtons INT NOT NULL DEFAULT 0,
    CheckBoxs INT NOT NULL DEFAULT 0,
    Opinions INT NOT NULL DEFAULT 0,
    Answer INT NOT NULL DEFAULT 0
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE JobInterviewSetJoinTable (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    JobID INT NOT NULL,
    CourseID INT NOT NULL,
    RadioButtons INT NOT NULL DEFAULT 0,
    RadioEasy INT NOT NULL DEFAULT 0,
    RadioCommonly INT NOT NULL DEFAULT 0,
    RadioHard INT NOT NULL DEFAULT 0,
    CheckBoxs INT NOT NULL DEFAULT 0,
    CheckEasy INT NOT NULL DEFAULT 0,
    CheckCommonly INT NOT NULL DEFAULT 0,
    CheckHard INT NOT NULL DEFAULT 0,
    Opinions INT NOT NULL DEFAULT 0,
    OpinionsEasy INT NOT NULL DEFAULT 0,
    OpinionsCommonly INT NOT NULL DEFAULT 0,
    OpinionsHard INT NOT NULL DEFAULT 0,
    Answer INT NOT NULL DEFAULT 0,
    AnswerEasy INT NOT NULL DEFAULT 0,
    AnswerCommonly INT NOT NULL DEFAULT 0,
    AnswerHard INT NOT NULL DEFAULT 0,
    KEY (JobID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE JobInterviewQuestion (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    JobID INT NOT NULL,
    CourseID INT NOT NULL,
    ThemaID INT NOT NULL,
    KEY (JobID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Personal calendar: Type 1 = a span (one entry per day from StartTime to EndTime), 2 = a point in time.
CREATE TABLE DailyArrange (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    UserID VARCHAR(50) NOT NULL,
    Type INT NOT NULL,
    Title VARCHAR(200) NULL,
    Detail TEXT NULL,
    StartTime DATETIME NOT NULL,
    EndTime DATETIME NOT NULL,
    IsSustain INT NOT NULL DEFAULT 0,
    IsEnd INT NOT NULL DEFAULT 0,
    AheadRemindTime INT NOT NULL DEFAULT 24,
    LastWriteTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    KEY (UserID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- The posts a licence is meant for, and the licences issued to users.
CREATE TABLE LicensePost (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    LicenseID INT NOT NULL,
    PostID VARCHAR(50) NOT NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE UserLicense (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    UserID VARCHAR(50) NOT NULL,
    LicenseID INT NOT NULL,
    PostID VARCHAR(50) NULL,
    IssueTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    KEY (UserID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Abilities a user has reached (State 1).
CREATE TABLE AbilityAchieve (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    UserID VARCHAR(50) NOT NULL,
    AbilityID INT NOT NULL,
    State INT NOT NULL DEFAULT 0,
    Deleted INT NOT NULL DEFAULT 0,
    Remark VARCHAR(500) NULL,
    LastWriteTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    KEY (UserID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Career plans: the licences a plan leads through (in ProgrammingLicense.ID order) and the plan each user chose.
CREATE TABLE Programming (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    Name VARCHAR(200) NOT NULL,
    Descrip TEXT NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE ProgrammingLicense (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    ProgrammingID INT NOT NULL,
    LicenseID INT NOT NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE UserProgramming (
    UserID VARCHAR(50) NOT NULL PRIMARY KEY,
    ProgrammingID INT NOT NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Plan homework taken: one mark row per user and homework (ExamMark -1 until submitted; IsPass 1 once
-- marked, "已阅"), and the user's answer to each question of the paper.
CREATE TABLE UserHomeWorkMark (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    UserID VARCHAR(50) NOT NULL,
    HomeWorkID INT NOT NULL,
    ExamMark INT NOT NULL DEFAULT -1,
    ExamTime DATETIME NOT NULL,
    IsPass INT NOT NULL DEFAULT 2,
    LastWriteTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    KEY (HomeWorkID, UserID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE HomeWorkAnswers (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    UserID VARCHAR(50) NOT NULL,
    HomeWorkID INT NOT NULL,
    ThemaID INT NOT NULL,
    Answer TEXT NULL,
    LastWriteTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    KEY (HomeWorkID, UserID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Job interviews taken: the candidate (UserID is the ID-card number; ExamMark the number of right
-- answers, -1 until submitted; IsPass 1 pass, 2 fail) and the answers (HomeWorkID holds the JobID).
CREATE TABLE JobInterviewMark (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    JobID INT NOT NULL,
    UserID VARCHAR(50) NOT NULL,
    UserName VARCHAR(100) NULL,
    Tel VARCHAR(50) NULL,
    Postion VARCHAR(200) NULL,
    ExamMark INT NOT NULL DEFAULT -1,
    ExamTime DATETIME NOT NULL,
    IsPass INT NOT NULL DEFAULT 2,
    LastWriteTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    KEY (JobID, UserID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE JobInterviewAnswers (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    UserID VARCHAR(50) NOT NULL,
    HomeWorkID INT NOT NULL,
    ThemaID INT NOT NULL,
    Answer TEXT NULL,
    LastWriteTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    KEY (HomeWorkID, UserID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- The abilities a licence asks for (licence -> ability -> courses with their ability exams).
CREATE TABLE LicenseAbility (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    LicenseID INT NOT NULL,
    AbilityID INT NOT NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
